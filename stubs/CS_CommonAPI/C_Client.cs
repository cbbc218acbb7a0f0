// Stand-in for the host program's shared library CS_CommonAPI: the client side of the host's
// background audio service. The host reaches that service in another process; here it is the
// stand-in C_AudioService in this folder, in the same process.
namespace CS_CommonAPI
{
    public static class C_Client
    {
        /// <summary>
        /// Sends In_Data from component In_Sender to the audio service and returns its reply.
        /// </summary>
        public static byte[] SendData(int In_Sender, byte[] In_Data)
        {
            return C_AudioService.Receive(In_Sender, In_Data);
        }

        /// <summary>
        /// Sends In_Data from component In_Sender to the host's component In_Target.
        /// </summary>
        public static byte[] SendData(int In_Sender, int In_Target, byte[] In_Data)
        {
            return C_AudioService.Forward(In_Sender, In_Target, In_Data);
        }
    }
}
