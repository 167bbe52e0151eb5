#region Namespace Import
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using meldalor.privavan.Barcode.Exceptions;
#endregion

namespace meldalor.privavan.Barcode.EAN13
{
    /// <summary>
    /// EAN-13 is a strandard which consists of 13 digits and complies to the GS1 standard.
    /// More details: http://www.gs1.org/
    /// </summary>
    public class EAN13
    {
        #region Fields
        #region Settings
        /// <summary>
        /// Width of barcode in millimeters
        /// </summary>
        private const float fWidth = 37.29f;

        /// <summary>
        /// Height of barcode in millimeters
        /// </summary>
        private const float fHeight = 15.93f;

        /// <summary>
        /// Fontsize
        /// </summary>
        private const float fFontSize = 10f;

        /// <summary>
        /// Binary pattern for zero spacer
        /// </summary>
        private const string sSpacer = "000000000";
 
        /// <summary>
        /// Binary pattern for uneven spacer
        /// </summary>
        private const string sBoundary = "101";
 
        /// <summary>
        /// Binary pattern for even spacer
        /// </summary>
        private const string sSeparator = "01010";
        #endregion

        #region Variables
        /// <summary>
        /// 2 or 3 positions long GS1 prefix
        /// </summary>
        private char[] aGS1Prefix;

        /// <summary>
        /// 4, 5 or 6 positions long company code
        /// </summary>
        private char[] aCompanyCode;

        /// <summary>
        /// 3, 4, 5 or 6 positions long item reference
        /// </summary>
        private char[] aItemReference;

        /// <summary>
        /// EAN-13 checksum
        /// </summary>
        private char cChecksum;
        #endregion

        #region Encoding Patterns
        /// <summary>
        /// Encoding pattern for uneven positions
        /// </summary>
        private string[] aLCode = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
 
        /// <summary>
        /// Encoding pattern for even positions
        /// </summary>
        private string[] aGCode = { "0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101", "0010001", "0001001", "0010111" }; 
 
        /// <summary>
        /// Encoding pattern for right numbers
        /// </summary>
        private string[] aRCode = { "1110010", "1100110", "1101100", "1000010", "1011100", "1001110", "1010000", "1000100", "1001000", "1110100" }; 
        #endregion
        #endregion


        #region Public members
        /// <summary>
        /// Class constructor
        /// </summary>
        public EAN13()
        {
            // Parts start as null. EAN13Code and calculateChecksum throw InvalidNumberException
            // until all three parts are set.
            aGS1Prefix = null;
            aCompanyCode = null;
            aItemReference = null;
            // '\0' is the "not calculated" marker that the EAN13Code getter tests before working
            // out the checksum.
            cChecksum = '\0';
        }

        /// <summary>
        /// 2 or 3 positions long GS1 prefix, invalid number exception if GS1 prefix
        /// is not a number
        /// </summary>
        public string GS1Prefix
        {
            get
            {
                if (aGS1Prefix != null)
                    return new String(aGS1Prefix);
                else
                    return null;
            }
            set
            {
                // Check string
                if (value.Length > 3 || value.Length < 2)
                    throw new InvalidNumberException("Invalid GS1 prefix: GS1 prefix needs to be 2 or 3 positions long.");

                // try to parse
                try
                {
                    // The parse only checks that the value is digits alone, with no sign or spaces. The
                    // value is stored as characters, so leading zeros such as "05" are kept.
                    Int32.Parse(value, NumberStyles.None);
                    aGS1Prefix = value.ToCharArray();
                    cChecksum = '\0';
                }
                catch (Exception e)
                {
                    throw new InvalidNumberException("Invalid GS1 prefix: GS1 prefix needs to be numeric.", e);
                }
            }
        }

        /// <summary>
        /// 4, 5 or 6 positions long company code, invalid number exception if company 
        /// code is not a number
        /// </summary>
        public string CompanyCode
        {
            get
            {
                if (aCompanyCode != null)
                    return new String(aCompanyCode);
                else
                    return null; 
            }
            set
            {
                // Check string 
                if (value.Length > 6 || value.Length < 4)
                    throw new InvalidNumberException("Invalid company code: Company code needs to be between 4 en 6 positions long.");

                // try to parse
                try
                {
                    // Same numeric check as for the prefix. Six digits always fit in Int32, so
                    // overflow cannot happen for lengths that pass the check above.
                    Int32.Parse(value, NumberStyles.None);
                    aCompanyCode = value.ToCharArray();
                    cChecksum = '\0';
                }
                catch (Exception e)
                {
                    throw new InvalidNumberException("Invalid company code: Company code needs to be numeric.", e);
                }
            }
        }

        /// <summary>
        /// 3, 4, 5 or 6 positions long item reference, invalid number exception if item 
        /// reference is not a number
        /// </summary>
        public string ItemReference
        {
            get
            {
                if (aItemReference != null)
                    return new String(aItemReference);
                else
                    return null;
            }
            set
            {
                // Check string 
                if (value.Length > 6 || value.Length < 3)
                    throw new InvalidNumberException("Invalid item number: Item number needs to be between 3 en 6 positions long.");

                // try to parse
                try
                {
                    // Same numeric check. Only the character form is kept, so leading zeros
                    // survive.
                    Int32.Parse(value, NumberStyles.None);
                    aItemReference = value.ToCharArray();
                    cChecksum = '\0';
                }
                catch (Exception e)
                {
                    throw new InvalidNumberException("Invalid item number: Item number needs to be numeric.", e);
                }
            }
        }

        /// <summary>
        /// complete EAN-13 code, a number with 13 positions.
        /// </summary>
        public string EAN13Code
        {
            get
            {
                if (aGS1Prefix == null || aCompanyCode == null || aItemReference == null )
                    throw new InvalidNumberException("Invalid EAN-13: Prefix, company code or item reference not initialized.");

                // A checksum of '\0' (set in the constructor and whenever a part changes) or a
                // space means it has not been worked out yet. Any other value is reused as it is:
                // the 13th digit that came from the EAN13Code setter, or the one worked out for the
                // current parts.
                if (cChecksum.Equals(' ') || cChecksum.Equals('\0'))
                    calculateChecksum();

                // The result is 13 characters because prefix, company code and item reference
                // together hold 12 digits: the EAN13Code setter splits 12 digits, and
                // calculateChecksum, which runs again after any part changes, enforces it.
                return new String(aGS1Prefix) + new String(aCompanyCode) + new String(aItemReference) + cChecksum.ToString();
            }
            set
            {
                // Check length
                if (value.Length != 13)
                    throw new InvalidNumberException("Invalid EAN-13: EAN-13 number needs to be 13 positions long");
                // try to parse
                try
                {
                    // Int64 is used because a 13-digit number is larger than the Int32 maximum of
                    // 2147483647. The parsed value is thrown away. The parse only serves as the
                    // numeric check.
                    Int64.Parse(value, NumberStyles.None);
                    // Incoming codes are always split as 2 prefix digits, 5 company digits and 5
                    // item digits, whatever split was used to build the code. The split still adds
                    // up to 12, so the checksum and encoding work the same.
                    aGS1Prefix = value.Substring(0, 2).ToCharArray();
                    aCompanyCode = value.Substring(2, 5).ToCharArray();
                    aItemReference = value.Substring(7, 5).ToCharArray();
                    // The 13th digit is stored as the checksum exactly as read. Because it is no
                    // longer '\0', the EAN13Code getter returns it instead of working it out
                    // again.
                    cChecksum = Char.Parse(value.Substring(12, 1));
                }
                catch (Exception e)
                {
                    throw new InvalidNumberException("Invalid EAN-13: EAN-13 number needs to be numeric.", e);
                }
            }
        }
        #endregion

        #region Private members

        #region Parity bit methods
        /// <summary>
        /// calculate valid checksum
        /// </summary>
        public void calculateChecksum()
        {
            // If needed fields not initialized; invalid number exception
            if (aGS1Prefix == null || aCompanyCode == null || aItemReference == null)
                throw new InvalidNumberException("Invalid EAN-13: Prefix, company code or item reference not initialized.");

            // convert concatenated string to array
            char[] chars = (GS1Prefix + CompanyCode + ItemReference).ToCharArray();

            // initialize result
            int iResult = 0;

            // Check length
            if (chars.Length != 12)
                throw new InvalidNumberException("Invalid EAN-13: Prefix, company code and item reference need to be 12 positions long.");

            // calculate result
            for (int i = 0; i < 12; i++)
                if (i % 2 == 0)
                    iResult = iResult + int.Parse(chars[i].ToString());
                else
                    iResult = iResult + (3 * int.Parse(chars[i].ToString()));

            // calculate checksum
            int iChecksum = (10 - (iResult % 10)) % 10;

            // set checksum
            cChecksum = char.Parse(iChecksum.ToString()); 
        }
        #endregion

        #region Number conversion methods: Most likely, the following methods could be simplified by very small algorithm, but I like verbosity ;-)
        /// <summary>
        /// Convert numbers to pattern: L-Code and G-Code
        /// </summary>
        /// <param name="sNumber">number</param>
        /// <param name="pattern">pattern array</param>
        /// <returns>Pattern</returns>
        private string convertToPattern(string sNumber, string[] pattern)
        {
            // get proper index
            int iIndex = int.Parse(sNumber);
            // return pattern
            return pattern[iIndex];
        }

        /// <summary>
        /// convert the 6 position long left numbers to the proper pattern
        /// </summary>
        /// <param name="numbers">string containing the 6 position long left numbers</param>
        /// <returns>Pattern to convert left numbers to</returns>
        private string convertLeftNumbers(string numbers)
        {
            // initialize result
            string sResult = "";

            // Get proper pattern
            switch (numbers.Substring(0, 1))
            {
                // The first digit is not drawn as bars. It only chooses which of the next six
                // digits use L codes and which use G codes. Every branch starts with L. Digit 0
                // uses all L codes.
                case "0":
                    sResult = convertCountryCode0(numbers.Substring(1, 6));
                    break;
                case "1":
                    sResult = convertCountryCode1(numbers.Substring(1, 6));
                    break;

                case "2":
                    sResult = convertCountryCode2(numbers.Substring(1, 6));
                    break;

                case "3":
                    sResult = convertCountryCode3(numbers.Substring(1, 6));
                    break;

                case "4":
                    sResult = convertCountryCode4(numbers.Substring(1, 6));
                    break;

                case "5":
                    sResult = convertCountryCode5(numbers.Substring(1, 6));
                    break;

                case "6":
                    sResult = convertCountryCode6(numbers.Substring(1, 6));
                    break;

                case "7":
                    sResult = convertCountryCode7(numbers.Substring(1, 6));
                    break;

                case "8":
                    sResult = convertCountryCode8(numbers.Substring(1, 6));
                    break;

                case "9":
                    sResult = convertCountryCode9(numbers.Substring(1, 6));
                    break;
            }

            // return pattern
            return sResult;
        }

        #region Countrycode convert methods
        /// <summary>
        /// convert input numbers using countrycode 0
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode0(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            // The number passed in holds only the six digits after the selector, at indexes 0 to
            // 5. Each digit becomes 7 modules, so the result is 42 characters.
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aLCode));

            // return pattern
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// convert input numbers using countrycode 1
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode1(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            // For selector 1 the order is L L G L G G. Changing which table a position uses
            // changes the digit a scanner will read back.
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aGCode));
            // return pattern
            return oStringBuilder.ToString();
        }


        /// <summary>
        /// convert input numbers using countrycode 2
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode2(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aGCode));
            // return pattern
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// convert input numbers using countrycode 3
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode3(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aLCode));
            // return pattern
            return oStringBuilder.ToString();
        }


        /// <summary>
        /// convert input numbers using countrycode 4
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode4(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            // For selector 4 the order is L G L L G G.
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aGCode));
            // return pattern
            return oStringBuilder.ToString();
        }


        /// <summary>
        /// convert input numbers using countrycode 5
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode5(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aGCode));
            // return pattern
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// convert input numbers using countrycode 6
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode6(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aLCode));
            // return pattern
            return oStringBuilder.ToString();
        }


        /// <summary>
        /// convert input numbers using countrycode 7
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode7(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aGCode));
            // return pattern
            return oStringBuilder.ToString();
        }


        /// <summary>
        /// convert input numbers using countrycode 8
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode8(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aLCode));
            // return pattern
            return oStringBuilder.ToString();
        }

        /// <summary>
        /// convert input numbers using countrycode 9
        /// </summary>
        /// <param name="numbers">String containing the numbers</param>
        /// <returns></returns>
        private string convertCountryCode9(string numbers)
        {
            // initialize string builder
            StringBuilder oStringBuilder = new StringBuilder();
            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aLCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aGCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aLCode));
            // return pattern
            return oStringBuilder.ToString();
        }
        #endregion

        /// <summary>
        /// convert the 6 position long right numbers to the proper pattern
        /// </summary>
        /// <param name="numbers">string containing the 6 position long right numbers</param>
        /// <returns>Pattern to convert right numbers to</returns>
        private string convertRightNumbers(string numbers)
        {
            // initialize stringbuilder
            StringBuilder oStringBuilder = new StringBuilder();

            // build pattern
            oStringBuilder.Append(convertToPattern(numbers.Substring(0, 1), aRCode));
            // All six right-hand digits, including the check digit, use the R table regardless of
            // the first digit. Each R code is the L code with every module inverted.
            oStringBuilder.Append(convertToPattern(numbers.Substring(1, 1), aRCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(2, 1), aRCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(3, 1), aRCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(4, 1), aRCode));
            oStringBuilder.Append(convertToPattern(numbers.Substring(5, 1), aRCode));

            // return pattern
            return oStringBuilder.ToString();
        }
        #endregion

        /// <summary>
        /// Convert the EAN-13 number to a binary pattern
        /// </summary>
        /// <returns>Binary pattern of the EAN-13 number</returns>
        private string createBinaryPattern()
        {
            // get entire code
            string sCode = EAN13Code;

            // Create the pattern
            string[] strPattern = { sSpacer, sBoundary, convertLeftNumbers(sCode.Substring(0, 7)), sSeparator, convertRightNumbers(sCode.Substring(7, 6)), sBoundary, sSpacer };

            // concatenate result
            return String.Concat(strPattern); 
        }


        /// <summary>
        /// Create an barcode image of the EAN-13 code
        /// </summary>
        /// <param name="scale">Scale factor, 1.0f being the actual size of the barcode.</param>
        /// <returns>Bitmap of the barcode</returns>
        public Bitmap createImage(float scale)
        {
            /*
             * Steps:
             * 
             * 1) Calculate size
             * 2) Create Bitmap
             * 3) Paint image
             */

            // calculate size
            float fNewWidth = fWidth * scale;
            float fNewHeight = fHeight * scale;

            // calculate piels
            int iHeight = (int)((fNewHeight / 25.4f) * 500f);
            // At scale 1 the width is 37.29 / 25.4 * 500 = 734.05, truncated to 734 pixels. A
            // scale of zero or less gives a width of zero or less, and the Bitmap constructor
            // rejects it.
            int iWidth = (int)((fNewWidth / 25.4f) * 500f);

            // Create bitmap
            Bitmap oBitmap = new Bitmap(iWidth, iHeight);
            // This must match the 500 used in the pixel calculation. With millimetre page units,
            // GDI+ uses the bitmap resolution to map drawing coordinates to pixels, so another
            // value would shift every bar and box.
            oBitmap.SetResolution(500, 500);

            // Create barcode
            float fBarWidth = fNewWidth / 113; // calculate width
            Graphics oGraphics = Graphics.FromImage(oBitmap);
            System.Drawing.Drawing2D.GraphicsState oGraphicState = oGraphics.Save();
            oGraphics.PageUnit = GraphicsUnit.Millimeter;
            oGraphics.PageScale = 1.0f;

            // set color parameters
            SolidBrush oBlackBrush = new SolidBrush(Color.Black);

            // Fill background
            SolidBrush oWhiteBrush = new SolidBrush(Color.White);
            oGraphics.FillRectangle(oWhiteBrush, 0, 0, fNewWidth, fNewHeight);

            // create string containing binary codes
            string sCode = createBinaryPattern();

            // Draw the barcode
            float fLocation = 0.0f;
            // Each '1' in the pattern becomes one black module and each '0' is left as white
            // background. The position advances for both, so the bar positions depend only on the
            // index in the pattern string.
            foreach (char cChar in sCode)
            {
                // Check if character indicates black bar
                if (cChar.Equals('1'))
                    // Draw bar
                    oGraphics.FillRectangle(oBlackBrush, fLocation, 0f, fBarWidth, fNewHeight);

                // Increment location
                fLocation += fBarWidth;
            }

            // Font for digits
            Font oFont = new Font("Courier New bold", fFontSize * scale);

            // Get string height and set font height
            SizeF oTextSize = oGraphics.MeasureString(EAN13Code, oFont);
            // The measured text height decides how tall the blanked band is. A larger scale gives
            // a larger font and therefore a taller band.
            float fFontHeight = oTextSize.Height;

            // Draw boxes for spacers
            oBlackBrush.Color = Color.White;
            // These white boxes are drawn after the bars on purpose. They blank out the lower part
            // of the digit bars so the digits can be read. Modules 12 to 53 are the six left
            // digits (9 spacer + 3 guard = 12, and 6 x 7 = 42). The guard bars outside the boxes
            // stay full height.
            oGraphics.FillRectangle(oBlackBrush, fBarWidth * 12f, fNewHeight - fFontHeight, fBarWidth * 42f, fFontHeight);
            // Module 59 is where the right digits start: 12 + 42 left-digit modules + 5
            // centre-guard modules. The right digits are again 42 modules wide.
            oGraphics.FillRectangle(oBlackBrush, fBarWidth * 59f, fNewHeight - fFontHeight, fBarWidth * 42f, fFontHeight);

            oBlackBrush.Color = Color.Black;

            // draw text
            float fYLocation = fNewHeight - fFontHeight;
            // The first digit has no bars of its own, so it is printed in the quiet zone. It is
            // right-aligned so that it ends where the start guard begins, at module 9.
            float fXLocation = (9f * fBarWidth) - oGraphics.MeasureString(EAN13Code.Substring(0, 1), oFont).Width;
            oGraphics.DrawString(EAN13Code.Substring(0, 1), oFont, oBlackBrush, fXLocation, fYLocation);
            // Digits 2 to 7 are drawn inside the same rectangle that was blanked for the left
            // half.
            oGraphics.DrawString(EAN13Code.Substring(1, 6), oFont, oBlackBrush, new RectangleF(fBarWidth * 12f, fNewHeight - fFontHeight, fBarWidth * 42f, fFontHeight));
            // Digits 8 to 13 are drawn under the right half. They include the check digit.
            oGraphics.DrawString(EAN13Code.Substring(7, 6), oFont, oBlackBrush, new RectangleF(fBarWidth * 59f, fNewHeight - fFontHeight, fBarWidth * 42f, fFontHeight));

            // Clean up objects
            oGraphics.Restore(oGraphicState);
            oGraphics.Dispose();
            oFont.Dispose();
            oBlackBrush.Dispose();
            oWhiteBrush.Dispose();

            // Return image
            return oBitmap;
        }
        #endregion
    }
 }
