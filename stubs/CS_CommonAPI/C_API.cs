// Stand-in for the host program's shared library CS_CommonAPI: byte helpers for commands.
namespace CS_CommonAPI
{
    public static class C_API
    {
        /// <summary>
        /// 0 when In_A and In_B hold the same In_Count bytes from In_Offset on; 1 when they differ
        /// or either is too short.
        /// </summary>
        public static int CompareBytes(byte[] In_A, byte[] In_B, int In_Offset, int In_Count)
        {
            if (In_A == null || In_B == null || In_Offset < 0 || In_A.Length < In_Offset + In_Count || In_B.Length < In_Offset + In_Count)
            {
                return 1;
            }
            for (int i = In_Offset; i < In_Offset + In_Count; i++)
            {
                if (In_A[i] != In_B[i])
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
