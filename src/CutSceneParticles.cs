/// <summary>
/// Celebration effects for scenes without a ParticleManager.
/// </summary>
public class CutSceneParticles : TimedEffects
{
	public void FireworksFX()
	{
		Show("FireworksFX");
	}
	
	public void ConfettiFX()
	{
		Show("ConfettiFX");
	}
}
