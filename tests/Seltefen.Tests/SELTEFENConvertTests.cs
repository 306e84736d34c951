using Seltefen.Common;
using Xunit;

namespace Seltefen.Tests
{
    public class SELTEFENConvertTests
    {
        [Fact]
        public void ChipEraseFrameChecksumHoldsAndACorruptedByteBreaksIt()
        {
            // The chip-erase frame the debug window sends: 41 02 0B 8C ... C4, C4 the XOR of the rest.
            byte[] frame = SELTEFENConvert.StringHexToArrByte("41020B8CAA550FF003FC7788C4");

            Assert.True(SELTEFENConvert.CheckCheckSum(frame));
            Assert.Equal(0xC4, SELTEFENConvert.GetCheckSum(frame[..^1]));

            frame[5] ^= 0x01;
            Assert.False(SELTEFENConvert.CheckCheckSum(frame));
        }

        [Fact]
        public void TextThatIsNotANumberGivesZero()
        {
            // "---" is what a value shows before the unit has sent it.
            Assert.Equal(0, SELTEFENConvert.ToInt32("---"));
            Assert.Equal(2816, SELTEFENConvert.ToInt32(" 2816 "));
        }

        [Fact]
        public void TextThatIsNotHexGivesNull()
        {
            Assert.Null(SELTEFENConvert.StringHexToArrByte("41020"));
        }
    }
}
