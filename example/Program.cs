#region Namespace Import
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
#endregion

namespace meldalor.privavan.Barcode.Example
{
    /// <summary>
    /// Example caller: builds or reads an EAN-13 code, prints it and saves its barcode as a PNG.
    /// Usage: OUTPUT.png SCALE CODE, or OUTPUT.png SCALE PREFIX COMPANY ITEM
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3 && args.Length != 5)
            {
                Console.Error.WriteLine("Usage: OUTPUT.png SCALE CODE | OUTPUT.png SCALE PREFIX COMPANY ITEM");
                return 2;
            }

            try
            {
                EAN13.EAN13 oEAN13 = new EAN13.EAN13();
                if (args.Length == 3)
                    oEAN13.EAN13Code = args[2];
                else
                {
                    oEAN13.GS1Prefix = args[2];
                    oEAN13.CompanyCode = args[3];
                    oEAN13.ItemReference = args[4];
                }

                Console.WriteLine(oEAN13.EAN13Code);
                using (Bitmap oBitmap = oEAN13.createImage(float.Parse(args[1], CultureInfo.InvariantCulture)))
                    oBitmap.Save(args[0], ImageFormat.Png);
                return 0;
            }
            catch (Exception e)
            {
                // InvalidNumberException is internal to the library, so callers see it as an Exception.
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
