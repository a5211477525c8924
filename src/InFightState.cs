/*
 * How a level's play starts, as compared with GameInit.InFightType: OneGo (0) starts at once,
 * DeleaGo (1) waits before the first Go.
 */

namespace LorneLor.BlockPuzzel
{
    public class InFightState
    {
        public const int OneGo = 0;

        public const int DeleaGo = 1;
    }
}
