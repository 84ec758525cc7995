/*
 * Turns text into a QR code image through the ZXing BarcodeWriter, and checks beforehand whether a
 * given text will fit legibly. Both Encode and TestSize build the same writer options from one
 * QREncoderSettings object: the error correction level, the size, the character set and a zero
 * margin. Encode returns the rendered bitmap and turns the library's "data too big" failure into
 * its own exception type. TestSize only builds the module matrix, then measures one module's size
 * through reflection to judge whether the code is readable.
 */
using System;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace SPO.QREncoder
{
    public class QREncoder
    {
        /// <summary>
        /// Set once by a constructor and only read afterwards, so both methods use the same
        /// options.
        /// </summary>
        private QREncoderSettings m_Settings;

        public QREncoder() : this(new QREncoderSettings()) { }

        public QREncoder(QREncoderSettings settings)
        {
            m_Settings = settings;
        }

        /// <summary>
        /// The margin of 0 leaves no quiet zone around the symbol in the picture. A null settings
        /// object passed to the constructor fails here, when the options are built.
        /// </summary>
        public Bitmap Encode(string content)
        {
            QrCodeEncodingOptions options = new QrCodeEncodingOptions
                {
                    DisableECI = true,
                    CharacterSet = m_Settings.Charset,
                    ErrorCorrection = GetErrorCorrection(m_Settings.ErrorCorrection),
                    Height = m_Settings.Height,
                    Width = m_Settings.Width,
                    Margin = 0
                };

            try
            {
                BarcodeWriter writer = new BarcodeWriter();
                writer.Format = BarcodeFormat.QR_CODE;
                writer.Options = options;

                return writer.Write(content);
            }
            catch (WriterException ex)
            {
                // Only a writer failure with exactly this message, in any letter case, becomes
                // QREncoderBigDataException. Other writer failures are rethrown, and other
                // exception types pass through untouched.
                if (ex.Message.Equals("Data too big", StringComparison.OrdinalIgnoreCase))
                {
                    throw new QREncoderBigDataException();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Maps the local enum to ZXing's level by name. Any value outside the four members falls
        /// back to L, the same as the settings default.
        /// </summary>
        private ZXing.QrCode.Internal.ErrorCorrectionLevel GetErrorCorrection(ErrorCorrectionLevel level)
        {
            switch(level)
            {
                case ErrorCorrectionLevel.H:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
                case ErrorCorrectionLevel.L:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.L;
                case ErrorCorrectionLevel.M:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.M;
                case ErrorCorrectionLevel.Q:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.Q;
                default:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.L;
            }
        }

        /// <summary>
        /// Returns 0 when the matrix has no set bit, or when the reader's internal moduleSize
        /// method reports failure.
        /// </summary>
        private float GetModuleSize(BitMatrix bitMatrix)
        {
            float moduleSize = 0.0f;

            int[] topLeftOnBit = bitMatrix.getTopLeftOnBit();
            if (topLeftOnBit != null)
            {
                // Reflection writes the by-reference result back into this array, so the size is
                // read from slot 2 after the call.
                object[] parametrs = { topLeftOnBit, bitMatrix, moduleSize };
                bool invoked = (bool)typeof(QRCodeReader)
                    .InvokeMember("moduleSize", 
                        System.Reflection.BindingFlags.Static 
                        | System.Reflection.BindingFlags.NonPublic 
                        | System.Reflection.BindingFlags.InvokeMethod, 
                        null, null, parametrs);
                if(invoked)
                    moduleSize = (float)parametrs[2];
            }

            return moduleSize;
        }

        /// <summary>
        /// Returns false for null or empty text, for any exception during encoding, and for modules
        /// under 2 pixels.
        /// </summary>
        public bool TestSize(string content)
        {
            if (string.IsNullOrEmpty(content))
                return false;

            QrCodeEncodingOptions options = new QrCodeEncodingOptions
                {
                    DisableECI = true,
                    ErrorCorrection = GetErrorCorrection(m_Settings.ErrorCorrection),
                    Height = m_Settings.Height,
                    Width = m_Settings.Width,
                    PureBarcode = true,
                    CharacterSet = m_Settings.Charset,
                    Margin = 0
                };

            try
            {
                BarcodeWriter barcodeWriter = new BarcodeWriter();
                barcodeWriter.Format = BarcodeFormat.QR_CODE;
                barcodeWriter.Options = options;
                // Encode here returns only the module matrix scaled to the target size, without
                // drawing a bitmap. For example, a symbol 145 modules wide in 290 pixels gives
                // 2-pixel modules and passes.
                BitMatrix bitMatrix = barcodeWriter.Encode(content);

                float moduleSize = GetModuleSize(bitMatrix);

                return moduleSize >= 2; //считаем пригодным, если ячейка хотя бы 2х2 пиксела

            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class QREncoderSettings
    {
        public ErrorCorrectionLevel ErrorCorrection { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Charset { get; set; }

        public QREncoderSettings()
        {
            // Defaults are level L on a 290 by 290 picture; Charset is passed to the writer.
            ErrorCorrection = ErrorCorrectionLevel.L;
            Width = 290;
            Height = 290;
            Charset = @"UTF-8";
        }
    }

    public class QREncoderBigDataException : Exception
    {
        public QREncoderBigDataException()
            : base()
        {
        }

    }

    /// <summary>
    /// Members are declared in the order H, L, M, Q, so their numeric values do not follow the
    /// strength of the correction.
    /// </summary>
    public enum ErrorCorrectionLevel
    {
        H,
        L,
        M,
        Q
    }

}
