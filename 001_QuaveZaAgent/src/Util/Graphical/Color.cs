namespace QuaveZa.Agent.Util.Graphical
{
    /// <summary>
    /// Channel order helpers for raw 32-bit pixel data.
    /// </summary>
    public static class Color
    {
        /// <summary>
        /// bytOrder gives, for each output slot of a word, the source offset inside that word:
        /// { 2, 1, 0, 3 } turns BGRA into RGBA.
        /// </summary>
        public static void ChannelReorder(ref byte[] bytData, byte[] bytOrder)
        {
            byte[] bytTemp = new byte[bytOrder.Length];
            for (int iPos = 0; iPos + bytOrder.Length <= bytData.Length; iPos += bytOrder.Length)
            {
                for (int iWordPos = 0; iWordPos < bytTemp.Length; iWordPos++)
                    bytTemp[iWordPos] = bytData[iPos + bytOrder[iWordPos]];
                System.Array.Copy(bytTemp, 0, bytData, iPos, bytTemp.Length);
            }
        }

        /// <summary>
        /// Swaps bytes 0 and 2 of every 4-byte pixel: BGRA to RGBA and back.
        /// </summary>
        public static void SwapBGRA_RB(ref byte[] bytBGRA)
        {
            ChannelReorder(ref bytBGRA, new byte[] { 2, 1, 0, 3 });
        }
    }
}
