using System;
using System.Drawing;
using System.Windows.Forms;

namespace Images
{
	/// <summary>
	/// The main window. It chooses the source files, takes the settings, creates the mosaic with a progress bar
	/// and a preview, and saves it.
	/// </summary>
	internal class MainForm : Form
	{
		private ImageProcessor processor = new ImageProcessor();
		private FlowLayoutPanel panel = new FlowLayoutPanel();
		private Label filesLabel = new Label();
		private NumericUpDown itemWidth, itemHeight, columns, rows, frameWidth;
		private Button colorButton, saveButton;
		private ProgressBar progressBar = new ProgressBar();
		private PictureBox previewBox = new PictureBox();

		/// <summary>
		/// Constructor. Lays out the controls and joins the progress events.
		/// </summary>
		public MainForm()
		{
			Text = "Images";
			Size = new Size(900, 700);
			panel.Dock = DockStyle.Top;
			panel.AutoSize = true;
			AddButton("Source files...", OnSourceFiles);
			filesLabel.Text = "0 files";
			filesLabel.AutoSize = true;
			panel.Controls.Add(filesLabel);
			itemWidth = AddField("Item width", 1, 100);
			itemHeight = AddField("Item height", 1, 100);
			columns = AddField("Columns", 1, 4);
			rows = AddField("Rows", 1, 3);
			frameWidth = AddField("Frame width", 0, 5);
			colorButton = AddButton("Frame colour...", OnFrameColor);
			processor.FrameColor = colorButton.BackColor = Color.White;
			AddButton("Create", OnCreate);
			saveButton = AddButton("Save...", OnSave);
			saveButton.Enabled = false;

			progressBar.Dock = DockStyle.Top;
			progressBar.Step = 1;
			previewBox.Dock = DockStyle.Fill;
			previewBox.SizeMode = PictureBoxSizeMode.Zoom;
			Controls.Add(previewBox);
			Controls.Add(progressBar);
			Controls.Add(panel);

			processor.OnProgressInit += delegate(int max) { progressBar.Maximum = max; progressBar.Value = 0; };
			processor.OnProgressStep += progressBar.PerformStep;
		}

		/// <summary>
		/// Adds a button with the given text and click handler to the panel.
		/// </summary>
		private Button AddButton(string text, EventHandler onClick)
		{
			Button myButton = new Button();
			myButton.Text = text;
			myButton.AutoSize = true;
			myButton.Click += onClick;
			panel.Controls.Add(myButton);
			return myButton;
		}

		/// <summary>
		/// Adds a labelled number field to the panel.
		/// </summary>
		private NumericUpDown AddField(string text, int minimum, int value)
		{
			Label myLabel = new Label();
			myLabel.Text = text;
			myLabel.AutoSize = true;
			NumericUpDown myField = new NumericUpDown();
			myField.Minimum = minimum;
			myField.Maximum = 10000;
			myField.Value = value;
			myField.Width = 60;
			panel.Controls.Add(myLabel);
			panel.Controls.Add(myField);
			return myField;
		}

		/// <summary>
		/// Lets the user choose the source images.
		/// </summary>
		private void OnSourceFiles(object sender, EventArgs e)
		{
			using (OpenFileDialog myDialog = new OpenFileDialog())
			{
				myDialog.Multiselect = true;
				myDialog.Filter = "Images|*.bmp;*.jpg;*.jpeg;*.png;*.gif";
				if (myDialog.ShowDialog(this) != DialogResult.OK)
					return;

				processor.SetSourceFiles(myDialog.FileNames);
				filesLabel.Text = myDialog.FileNames.Length + " files";
			}
		}

		/// <summary>
		/// Lets the user choose the frame colour.
		/// </summary>
		private void OnFrameColor(object sender, EventArgs e)
		{
			using (ColorDialog myDialog = new ColorDialog())
			{
				myDialog.Color = processor.FrameColor;
				if (myDialog.ShowDialog(this) != DialogResult.OK)
					return;

				processor.FrameColor = colorButton.BackColor = myDialog.Color;
			}
		}

		/// <summary>
		/// Creates the mosaic with the current settings and shows its preview.
		/// </summary>
		private void OnCreate(object sender, EventArgs e)
		{
			processor.SrcWidth = (int)itemWidth.Value;
			processor.SrcHeight = (int)itemHeight.Value;
			processor.DstWidth = (int)columns.Value;
			processor.DstHeight = (int)rows.Value;
			processor.FrameWidth = (int)frameWidth.Value;
			processor.StartProcessing();

			previewBox.Image = processor.MiniMosaicImage;
			saveButton.Enabled = processor.MiniMosaicImage != null;
		}

		/// <summary>
		/// Saves the mosaic to a BMP file that the user chooses.
		/// </summary>
		private void OnSave(object sender, EventArgs e)
		{
			using (SaveFileDialog myDialog = new SaveFileDialog())
			{
				myDialog.Filter = "Bitmap|*.bmp";
				if (myDialog.ShowDialog(this) == DialogResult.OK)
					processor.SaveToFile(myDialog.FileName);
			}
		}
	}
}
