using System;
using System.Collections.Generic;

using System.Security.Cryptography;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Images
{
    /// <summary>
    /// This delegate is called when progress will be initialized.
    /// </summary>
    /// <param name="max">The number of steps the will be done. Related with currently started thread.</param>
    internal delegate void ProgressInitHandler(int max);

    /// <summary>
    /// This delegate is called when progress will be changed - when new step will be done.
    /// </summary>
    internal delegate void ProgressStepHandler();

	/// <summary>
	/// This class will process all information about source files and will create image with a mosaic.
	/// </summary>
	internal class ImageProcessor
	{
        /// <summary>
        /// It will be called when progress will be initialized.
        /// </summary>
        public event ProgressInitHandler OnProgressInit;

        /// <summary>
        /// It will be called when progress will be changed. Will be performing next step.
        /// </summary>
        public event ProgressStepHandler OnProgressStep;

		private List<string> sourceFiles = new List<string>();
		private string outFile;

		private int srcWidth;
		private int srcHeight;
		private int dstWidth;
		private int dstHeight;
		private int frameWidth;
		private Color frameColor;

		private Bitmap miniMosaicImage;

		private ComposedImage mosaicImage;

		/// <summary>
		/// Width of each item in source pictures in pixels.
		/// </summary>
		public int SrcWidth
		{
			get { return srcWidth; }
			set { srcWidth = value; }
		}

		/// <summary>
		/// Height of each item in sourace pictures.
		/// </summary>
		public int SrcHeight
		{
			get { return srcHeight; }
			set { srcHeight = value; }
		}

		/// <summary>
		/// Number of source items in one row.
		/// </summary>
		public int DstWidth
		{
			get { return dstWidth; }
			set { dstWidth = value; }
		}

		/// <summary>
		/// Number of rows of source items.
		/// </summary>
		public int DstHeight
		{
			get { return dstHeight; }
			set { dstHeight = value; }
		}

		/// <summary>
		/// Width of the frame for each item.
		/// </summary>
		public int FrameWidth
		{
			get { return frameWidth; }
			set { frameWidth = value; }
		}

		/// <summary>
		/// The color of frame.
		/// </summary>
		public Color FrameColor
		{
			get { return frameColor; }
			set { frameColor = value; }
		}

		/// <summary>
		/// This is the mini-image of result.
		/// </summary>
		public Bitmap MiniMosaicImage
		{
			get { return miniMosaicImage; }
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ImageProcessor()
		{
		}

		/// <summary>
		/// Set the names of source files.
		/// </summary>
		/// <param name="fileNames">Array of filenames.</param>
		public void SetSourceFiles(string[] fileNames)
		{
			// Sorting makes the order in which files fill the cells depend only on their names,
			// not on the order they were chosen in.
			sourceFiles.Clear();
			sourceFiles.AddRange(fileNames);
			sourceFiles.Sort();
		}

		/// <summary>
		/// Save the result to the spceified file.
		/// </summary>
		/// <param name="fileName">The name of the file to save to.</param>
		public void SaveToFile(string fileName)
		{
			mosaicImage.SaveToBmp(fileName);
		}

		/// <summary>
		/// Stat processing files and create the result.
		/// </summary>
		public void StartProcessing()
		{
			// if there are no files to process - just return
			if (sourceFiles.Count == 0)
				return;

			// A new composed image is built on every run, so tiles from an earlier run never carry
			// over into this one. The earlier one is released first.
			if (mosaicImage != null)
				mosaicImage.Dispose();
			mosaicImage = new ComposedImage(srcWidth, srcHeight, dstWidth, dstHeight, frameWidth, frameColor);
			// The progress range is the number of cells, one step per cell, whatever the number of
			// source files.
			OnProgressInit(mosaicImage.NumBlocks);

			int sourceIdx = -1;
			// Files are reused in a cycle when there are fewer files than cells, so every cell is
			// filled.
			for (int i = 0; i < mosaicImage.NumBlocks; i++)
			{
				sourceIdx++;
				if (sourceIdx >= sourceFiles.Count)
					sourceIdx = 0;

				OnProgressStep();
				// Lets the form process pending messages between tiles, so the progress display
				// can repaint during this loop on the UI thread.
				Application.DoEvents();

				mosaicImage.ApplyImage(sourceFiles[sourceIdx]);
			}

			// The preview is always scaled to 1024x768, so it is stretched when the mosaic has
			// another aspect ratio.
			miniMosaicImage = new Bitmap(mosaicImage.ResultImage, new Size(1024, 768));
		}
	}
}
