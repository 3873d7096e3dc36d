using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Images
{
	/// <summary>
	/// This class represents a resulting image composed of source images.
	/// </summary>
	internal class ComposedImage
	{
		private Size mySize;
		private Size blockSize;
		private int numWBlocks;
		private int numHBlocks;
		private int frameWidth;
		private SolidBrush frameColor;
	
		private Bitmap resultImage;
		private Graphics surface;

		private int numBlocks;
		private int posX, posY;

		/// <summary>
		/// The result image.
		/// </summary>
		public Bitmap ResultImage
		{
			get { return resultImage; }
		}

		/// <summary>
		/// Constructor. You have to provide dimensions of each item in source and the number of column and rows in final image.
		/// </summary>
		/// <param name="itemWidth">Width of the source item.</param>
		/// <param name="itemHeight">Height of the source item.</param>
		/// <param name="numW">The number of colums in final image.</param>
		/// <param name="numH">The number of rows in final image.</param>
		/// <param name="frameW">Frame width to be drawn around each item in source.</param>
		/// <param name="frameC">The color of frame.</param>
		public ComposedImage(int itemWidth, int itemHeight, int numW, int numH, int frameW, Color frameC)
		{
			SolidBrush myBrush = new SolidBrush(frameC);
			frameWidth = frameW;

			blockSize.Width = itemWidth;
			blockSize.Height = itemHeight;
			numWBlocks = numW;
			numHBlocks = numH;

			// One cell per column and row pair, for example 4 columns by 3 rows gives 12 cells.
			numBlocks = numHBlocks * numWBlocks;

			// Each cell takes its item size plus one frame width. For example, items of 100x80
			// with a frame of 5 in 4 columns and 3 rows give a 420x255 picture.
			mySize.Width = (blockSize.Width + frameWidth) * numWBlocks;
			mySize.Height = (blockSize.Height + frameWidth) * numHBlocks;

			resultImage = new Bitmap(mySize.Width, mySize.Height, PixelFormat.Format24bppRgb);
			surface = Graphics.FromImage(resultImage);
			// The whole picture starts in the frame colour, and items are drawn over it. The gaps
			// left to the right of and below each item form the frame.
			surface.FillRectangle(myBrush, 0, 0, mySize.Width, mySize.Height);
			myBrush.Dispose();
		}

		/// <summary>
		/// Returns the number of items in source.
		/// </summary>
		public int NumBlocks
		{
			get { return numBlocks; }
		}

		/// <summary>
		/// Increment the block position.
		/// </summary>
		private void IncPosition()
		{
			// Cells are filled row by row, left to right. After the last column, the position
			// moves to the first column of the next row.
			if ((posX + 1) >= numWBlocks)
			{
				posY++;
				posX = 0;
				return;
			}

			posX++;
		}

		/// <summary>
		/// Place the item on the final image. Use the position that stores the class inside.
		/// </summary>
		/// <param name="fileName">Source file name.</param>
		public void ApplyImage(string fileName)
		{
			// The source bitmap is disposed right after drawing, so only one source file is held
			// open at a time.
			using (Bitmap myBitmap = new Bitmap(fileName))
			{
				// Each source is stretched to the cell size, whatever its own dimensions are.
				surface.DrawImage(myBitmap, posX * (blockSize.Width + frameWidth) , posY * (blockSize.Height + frameWidth), 
					blockSize.Width, blockSize.Height);
			}

			IncPosition();
		}

		/// <summary>
		/// Save the result to the BMP file.
		/// </summary>
		/// <param name="fileName">The filename to save.</param>
		public void SaveToBmp(string fileName)
		{
			resultImage.Save(fileName, ImageFormat.Bmp);
		}

		/// <summary>
		/// Release the drawing surface and the result image.
		/// </summary>
		public void Dispose()
		{
			surface.Dispose();
			resultImage.Dispose();
		}
	}
}
