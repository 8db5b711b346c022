/*
 * Supplies the About data for the TestSnapin MMC snap-in: a description and the resource names of
 * its icons.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DALTELIX.SMM
   {
   /// <summary>
   /// Links this About class to TestSnapin.
   /// </summary>
   [Ironring.Management.MMC.AboutSnapinAttribute(typeof(TestSnapin))]
   [Guid("836106B4-5D4E-4142-B261-344EA1D7DD61")]

   public class TestAbout : Ironring.Management.MMC.About
   {
      public TestAbout()
      {
         this.Description					= "Service Metadata Management";
         this.MainIconName					= "MMC.SMM.images.Main.ico";
         this.SmallOpenImageName			= "MMC.SMM.images.Open.ico";
         this.SmallClosedImageName		= "MMC.SMM.images.Closed.ico";
         this.LargeImageName				= "MMC.SMM.images.Main.ico";
      }
   }
}
