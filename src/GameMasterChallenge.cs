public class GameMasterChallenge : GameMaster
{
}
