/*
 * Tests for the EAN-13 class: whole codes built from prefix, company and item parts get a check
 * digit, bad parts are rejected when set or when the code is read, and a whole code is split back
 * into parts. Two tests reach the non-public createBinaryPattern through reflection to compare its
 * bit string, guards and quiet zones included, with L, G and R tables built here. Another test
 * samples pixels of a rendered image module by module.
 */
#region Namespace Import
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using meldalor.privavan.Barcode.Exceptions;
using Xunit;
using BarcodeEAN13 = meldalor.privavan.Barcode.EAN13.EAN13;
#endregion

namespace meldalor.privavan.Barcode.Tests
{
    public class EAN13Tests
    {
        #region Helpers
        private static BarcodeEAN13 fromParts(string sPrefix, string sCompany, string sItem)
        {
            return new BarcodeEAN13 { GS1Prefix = sPrefix, CompanyCode = sCompany, ItemReference = sItem };
        }

        /// <summary>
        /// Returns the private method's bit string, one character per module, with '1' for a bar.
        /// </summary>
        private static string binaryPattern(BarcodeEAN13 oBarcode)
        {
            MethodInfo oMethod = typeof(BarcodeEAN13).GetMethod("createBinaryPattern", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)oMethod.Invoke(oBarcode, null);
        }
        #endregion

        #region Jobs
        [Fact]
        public void PartsGiveCodeWithCheckDigit()
        {
            // Check digit: odd positions 4,0,3,1,3,9 sum 20, even positions 0,6,8,3,3,3 sum 23
            // weighted 3 to 69, total 89, so (10 - 9) % 10 = 1.
            Assert.Equal("4006381333931", fromParts("400", "6381", "33393").EAN13Code);
        }

        [Fact]
        public void BadPartIsRejected()
        {
            BarcodeEAN13 oBarcode = new BarcodeEAN13();
            // The setter itself throws, before any whole code is read.
            Exception e = Assert.Throws<InvalidNumberException>(() => oBarcode.GS1Prefix = "");
            Assert.Equal("Invalid GS1 prefix: GS1 prefix needs to be 2 or 3 positions long.", e.Message);
        }

        [Fact]
        public void WholeCodeIsSplitAndGivenBack()
        {
            BarcodeEAN13 oBarcode = new BarcodeEAN13 { EAN13Code = "4006381333931" };
            // The same code built from "400", "6381", "33393" comes back split as a two-digit
            // prefix and five-digit company, so the parts need not match those that were set.
            Assert.Equal(new[] { "40", "06381", "33393" }, new[] { oBarcode.GS1Prefix, oBarcode.CompanyCode, oBarcode.ItemReference });
            Assert.Equal("4006381333931", oBarcode.EAN13Code);
        }

        [Fact]
        public void ImageHasSizeGuardBarsAndQuietZones()
        {
            using (Bitmap oBitmap = fromParts("400", "6381", "33393").createImage(1f))
            {
                // 734 pixels wide at scale 1 gives 734 / 113, about 6.5 pixels per module.
                Assert.Equal(new Size(734, 313), oBitmap.Size);
                Assert.Equal(500f, oBitmap.HorizontalResolution);
                float fModule = 734f / 113f;
                // Samples the centre of a module on row 150, so rounding at bar edges never picks
                // a neighbouring module.
                Func<int, Color> pixelAt = iModule => oBitmap.GetPixel((int)((iModule + 0.5f) * fModule), 150);
                // Start, centre and end guards: bars black, the modules between them white.
                foreach (int iModule in new[] { 9, 11, 55, 57, 101, 103 })
                    Assert.Equal(Color.Black.ToArgb(), pixelAt(iModule).ToArgb());
                // Modules 0-8 and 104-112 are the nine-module quiet zones; the rest are the gaps
                // inside each guard.
                foreach (int iModule in new[] { 0, 8, 10, 54, 56, 58, 102, 104, 112 })
                    Assert.Equal(Color.White.ToArgb(), pixelAt(iModule).ToArgb());
            }
        }
        #endregion

        #region Rules
        [Fact]
        public void CheckDigitWeighsEvenPositionsThreeAndWrapsTenToZero()
        {
            // 5 x 3 + 5 x 3 = 30, so the check digit is (10 - 0) % 10 = 0; leading zeros are kept.
            BarcodeEAN13 oBarcode = fromParts("05", "00000", "00005");
            oBarcode.calculateChecksum();
            Assert.Equal("0500000000050", oBarcode.EAN13Code);
        }

        [Theory]
        [InlineData("GS1Prefix", "4000"), InlineData("GS1Prefix", "4a")]
        [InlineData("CompanyCode", "638"), InlineData("CompanyCode", "6381000"), InlineData("CompanyCode", "63a1")]
        [InlineData("ItemReference", "33"), InlineData("ItemReference", "3339300"), InlineData("ItemReference", "3b3")]
        [InlineData("EAN13Code", "400638133393"), InlineData("EAN13Code", "40063813339310"), InlineData("EAN13Code", "400638133393x")]
        public void BadLengthOrNonNumericValueIsRejected(string sProperty, string sValue)
        {
            PropertyInfo oProperty = typeof(BarcodeEAN13).GetProperty(sProperty);
            // Setting through PropertyInfo wraps the setter's exception in
            // TargetInvocationException, so the real type is checked on InnerException.
            TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => oProperty.SetValue(new BarcodeEAN13(), sValue));
            Assert.IsType<InvalidNumberException>(e.InnerException);
        }

        [Fact]
        public void MissingOrShortPartsAreRejected()
        {
            BarcodeEAN13 oMissing = new BarcodeEAN13 { GS1Prefix = "400", CompanyCode = "6381" };
            // With no item reference, both reading the code and computing the check digit throw.
            Assert.Throws<InvalidNumberException>(() => oMissing.EAN13Code);
            Assert.Throws<InvalidNumberException>(() => oMissing.calculateChecksum());
            // "333" passes its own setter, but 3 + 4 + 3 gives 10 digits instead of 12, so only
            // the read fails.
            Assert.Throws<InvalidNumberException>(() => fromParts("400", "6381", "333").EAN13Code);
        }

        [Fact]
        public void PartChangedAfterCodeWasReadGivesNewCheckDigit()
        {
            BarcodeEAN13 oBarcode = new BarcodeEAN13 { EAN13Code = "8712345678906" };
            oBarcode.ItemReference = "67891";
            // 871234567891: odd positions sum 33, even positions 28 x 3 = 84, total 117, so the
            // check digit becomes 3.
            Assert.Equal("8712345678913", oBarcode.EAN13Code);
            oBarcode.ItemReference = "123";
            // Prefix "87" and company "12345" stay, so a three-digit item gives 10 digits and the
            // read throws.
            Assert.Throws<InvalidNumberException>(() => oBarcode.EAN13Code);
        }

        [Theory]
        [InlineData('0', "LLLLLL"), InlineData('1', "LLGLGG"), InlineData('2', "LLGGLG"), InlineData('3', "LLGGGL"), InlineData('4', "LGLLGG")]
        [InlineData('5', "LGGLLG"), InlineData('6', "LGGGLL"), InlineData('7', "LGLGLG"), InlineData('8', "LGLGGL"), InlineData('9', "LGGLGL")]
        public void PatternHasGuardsFirstDigitParityAndTables(char cFirst, string sParity)
        {
            // L codes as published; R is L inverted and G is R reversed.
            string[] aL = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
            Func<int, string> r = d => new string(aL[d].Select(c => c == '0' ? '1' : '0').ToArray());
            Func<int, string> g = d => new string(r(d).Reverse().ToArray());
            // Digits after the first count up from it, so the ten cases use every digit in every table.
            int[] aDigits = Enumerable.Range(0, 13).Select(i => (cFirst - '0' + i) % 10).ToArray();
            // Digits 1-6 take L or G from the parity row; the first digit is never drawn itself,
            // only chosen through that row.
            string sLeft = string.Concat(Enumerable.Range(0, 6).Select(i => sParity[i] == 'L' ? aL[aDigits[i + 1]] : g(aDigits[i + 1])));
            string sRight = string.Concat(Enumerable.Range(7, 6).Select(i => r(aDigits[i])));

            BarcodeEAN13 oBarcode = new BarcodeEAN13 { EAN13Code = string.Concat(aDigits) };
            // Nine zeros of quiet zone, start guard 101, left half, centre 01010, right half in R,
            // end guard 101, nine zeros.
            Assert.Equal("000000000" + "101" + sLeft + "01010" + sRight + "101" + "000000000", binaryPattern(oBarcode));
        }
        #endregion
    }
}
