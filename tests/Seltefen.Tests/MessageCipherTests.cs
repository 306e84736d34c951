using System.Linq;
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    public class MessageCipherTests
    {
        [Fact]
        public void AReplyDecipheredInPiecesGivesTheFrameBack()
        {
            byte[] frame = SELTEFENConvert.StringHexToArrByte("41020B8CAA550FF003FC7788C4");

            byte[] wire = MessageCipher.CriptMsg(frame);
            Assert.Equal(frame.Length, wire.Length);
            Assert.NotEqual(frame, wire);

            // The port hands the reply over in pieces, and each piece is deciphered on its own.
            byte[] back = MessageCipher.DecriptMsg(wire.Take(5).ToArray())
                .Concat(MessageCipher.DecriptMsg(wire.Skip(5).ToArray())).ToArray();

            Assert.Equal(frame, back);
        }
    }
}
