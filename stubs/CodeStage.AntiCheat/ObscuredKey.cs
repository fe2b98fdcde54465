// Stand-in for the Anti-Cheat Toolkit's obscured types (not the toolkit's code): the key source they share.
using System.Threading;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Hands each new obscured value its own XOR key; never 0 for a set value, so the stored bits differ from the value.
    /// </summary>
    internal static class ObscuredKey
    {
        private static int counter;

        public static int Next()
        {
            int key = unchecked(Interlocked.Increment(ref counter) * (int)0x9E3779B1);
            return key == 0 ? 0x5A5A5A5A : key;
        }
    }
}
