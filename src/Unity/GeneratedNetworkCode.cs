/*
 * Serializes a Card for UNet messages. The writer sends faceValue as a packed unsigned integer and
 * then the suit string, and the reader takes them back in the same order.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
namespace Unity
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public class GeneratedNetworkCode
    {
        public static void _WriteCard_None(NetworkWriter writer, Card value)
        {
            writer.WritePackedUInt32((uint)value.faceValue);
            writer.Write(value.suit);
        }
        /// <summary>
        /// The fields must be read in the order they were written, because the stream carries no
        /// field labels.
        /// </summary>
        public static Card _ReadCard_None(NetworkReader reader)
        {
            return new Card
            {
                faceValue = (int)reader.ReadPackedUInt32(),
                suit = reader.ReadString()
            };
        }
    }
}
