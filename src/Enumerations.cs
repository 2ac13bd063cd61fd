/*
 * Names the four play modes a game can be set to.
 */
namespace SequenceEngine
{
    public enum PlayMode_Enum
    {
        MeVsComputer,
        ComputerVsComputer,
        MeVsYou,
        YouVsMe,
    }
}
