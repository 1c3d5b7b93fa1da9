/*
 * Eight-byte sequential value type holding one long; its static Destruct passes the given record
 * pointer to Module1.adn.
 */
namespace ATL {
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, 			Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord {
        private long _data;

        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Destruct(NativeRecord* A_0) {
            LANNOLOR.Chart.Map.Module1.adn(A_0);
        }
    }
}
