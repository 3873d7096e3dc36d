/*
 * Drives ImageProcessor in two tests: one builds a 3x2 mosaic from two solid-colour images in a
 * temporary folder and checks the saved bitmap, and the other checks that processing with no
 * source files leaves every result untouched.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Images
{
	/// <summary>
	/// Tests of the mosaic, driven through ImageProcessor as the main window drives it.
	/// </summary>
	public class ImageProcessorTests
	{
		/// <summary>
		/// Starts at -1 so a test can tell that the init event never fired apart from firing with
		/// zero.
		/// </summary>
		private int inits = -1;
		private int steps;
		private ImageProcessor processor = new ImageProcessor();

		/// <summary>
		/// Joins both progress events, as the main window does.
		/// </summary>
		public ImageProcessorTests()
		{
			processor.OnProgressInit += delegate(int max) { inits = max; };
			processor.OnProgressStep += delegate { steps++; };
		}

		/// <summary>
		/// Writes a solid-colour 10x10 image.
		/// </summary>
		private static string WriteImage(string folder, string name, Color color, ImageFormat format)
		{
			string myPath = Path.Combine(folder, name);
			using (Bitmap myBitmap = new Bitmap(10, 10))
			{
				using (Graphics myGraphics = Graphics.FromImage(myBitmap))
					myGraphics.Clear(color);
				myBitmap.Save(myPath, format);
			}
			return myPath;
		}

		[Fact]
		public void CreatesAndSavesMosaic()
		{
			string myFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(myFolder);
			string myRed = WriteImage(myFolder, "a.png", Color.Red, ImageFormat.Png);
			string myBlue = WriteImage(myFolder, "b.bmp", Color.Blue, ImageFormat.Bmp);
			processor.SrcWidth = 10;
			processor.SrcHeight = 10;
			processor.DstWidth = 3;
			processor.DstHeight = 2;
			processor.FrameWidth = 2;
			processor.FrameColor = Color.Lime;
			processor.SetSourceFiles(new[] { myBlue, myRed });
			processor.StartProcessing();
			string myOut = Path.Combine(myFolder, "out.bmp");
			processor.SaveToFile(myOut);

			// Six tiles (3x2) give six init counts and six steps, and each 10-pixel source plus a
			// 2-pixel frame makes a 12-pixel cell, so the saved image is 36x24.
			Assert.Equal(6, inits);
			Assert.Equal(6, steps);
			Assert.Equal(new Size(1024, 768), processor.MiniMosaicImage.Size);
			using (Bitmap mySaved = new Bitmap(myOut))
			{
				Assert.Equal(ImageFormat.Bmp, mySaved.RawFormat);
				Assert.Equal(new Size(36, 24), mySaved.Size);
				Color[] myExpected = { Color.Red, Color.Blue, Color.Red, Color.Blue, Color.Red, Color.Blue };
				for (int i = 0; i < 6; i++)
					Assert.Equal(myExpected[i].ToArgb(), mySaved.GetPixel(i % 3 * 12 + 5, i / 3 * 12 + 5).ToArgb());
				// Pixel (10, 5) lies in the frame right of the first tile, and (5, 11) in the
				// frame below it.
				Assert.Equal(Color.Lime.ToArgb(), mySaved.GetPixel(10, 5).ToArgb());
				Assert.Equal(Color.Lime.ToArgb(), mySaved.GetPixel(5, 11).ToArgb());
			}
			Directory.Delete(myFolder, true);
		}

		[Fact]
		public void NoSourceFilesDoesNothing()
		{
			processor.StartProcessing();

			// The init event never fired, so inits still holds -1.
			Assert.Equal(-1, inits);
			Assert.Equal(0, steps);
			Assert.Null(processor.MiniMosaicImage);
		}
	}
}
