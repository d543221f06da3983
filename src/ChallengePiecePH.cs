public class ChallengePiecePH : CollectablePiecePH
{
}
