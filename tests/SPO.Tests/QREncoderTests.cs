/*
 * Checks the size of the QR picture, the TestSize capacity check and the exception for oversized
 * data.
 */
using System.Linq;
using SPO.QREncoder;
using Xunit;

namespace SPO.Tests
{
    public class QREncoderTests
    {
        [Fact]
        public void EncodeGivesPictureOfSettingsSize()
        {
            // The default settings give a 290 by 290 picture, and settings with a size of 400 give
            // 400 by 400.
            using (var bmp = new SPO.QREncoder.QREncoder().Encode("Декларация"))
                Assert.Equal(new[] { 290, 290 }, new[] { bmp.Width, bmp.Height });
            var settings = new QREncoderSettings { Width = 400, Height = 400, ErrorCorrection = ErrorCorrectionLevel.H };
            using (var bmp = new SPO.QREncoder.QREncoder(settings).Encode("Декларация"))
                Assert.Equal(new[] { 400, 400 }, new[] { bmp.Width, bmp.Height });
        }

        [Fact]
        public void TestSizeAcceptsOnlyTextThatFitsTwoPixelModules()
        {
            var encoder = new SPO.QREncoder.QREncoder();
            // TestSize accepts 1000 characters but rejects empty text and 2900 characters.
            Assert.True(encoder.TestSize(new string('A', 1000)));
            Assert.False(encoder.TestSize(""));
            Assert.False(encoder.TestSize(new string('A', 2900)));
        }

        [Fact]
        public void EncodeOfTooMuchDataThrowsBigDataException()
        {
            // Encode itself throws QREncoderBigDataException for 8000 characters.
            Assert.Throws<QREncoderBigDataException>(() => new SPO.QREncoder.QREncoder().Encode(new string('A', 8000)));
        }
    }
}
