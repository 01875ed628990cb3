using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace PublicUIComponent
{
	/// <summary>
	/// SuperRichTextBox inherits from RichTextBox and adds
	/// the edit commands used by the detail panels
	/// (font, colour, clear format, line numbers, picture, zoom, find/replace, print).
	/// </summary>
	public class SuperRichTextBox : System.Windows.Forms.RichTextBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ContextMenu cmnuEdit;
		private System.Windows.Forms.MenuItem mnuCut;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.MenuItem mnuPaste;
		private System.Windows.Forms.MenuItem mnuSelectAll;
		// the find and replace dialog working on this box
		private frmFindReplace frmFind = null;
		// text being printed and the position of the next page's first character
		private string printText = "";
		/// <summary>
		/// Index into printText of the first character not printed yet; printDocument_PrintPage
		/// advances it.
		/// </summary>
		private int printPos = 0;
		private bool _showContextMenu = true;
		#region Intialize and Dispose Code
		public SuperRichTextBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// cmnuEdit is not held in components, so it is disposed here on its own.
				cmnuEdit.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This Method will intilalize this component 
		/// Called in Constructor only!
		/// </summary>
		private void InitializeComponent()
		{
			this.cmnuEdit = new System.Windows.Forms.ContextMenu();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.mnuSelectAll = new System.Windows.Forms.MenuItem();
			// 
			// cmnuEdit
			// 
			this.cmnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuCut,
				this.mnuCopy,
				this.mnuPaste,
				this.mnuSelectAll});
			// 
			// mnuCut
			// 
			this.mnuCut.Index = 0;
			this.mnuCut.Text = "剪切";
			this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Index = 1;
			this.mnuCopy.Text = "复制";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Index = 2;
			this.mnuPaste.Text = "粘贴";
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// mnuSelectAll
			// 
			this.mnuSelectAll.Index = 3;
			this.mnuSelectAll.Text = "全选";
			this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
			// 
			// SuperRichTextBox
			// 
			this.ContextMenu = this.cmnuEdit;
			this.Size = new System.Drawing.Size(300, 200);
		}
		#endregion
		#region Public methods
		/// <summary>
		/// the RTF of the text; Mono's RichTextBox writes a character above 0xFF
		/// as \'XXXX, which is no RTF and reads back as other characters,
		/// so such escapes are given as \uN? here
		/// </summary>
		public new string Rtf
		{
			// Text is passed so that a run of hex digits can be checked against the characters
			// really present.
			get { return UnicodeEscapes(base.Rtf, this.Text); }
			set { base.Rtf = DropLastPar(value); }
		}
		/// <summary>
		/// 粘贴: RTF copied from the box is pasted as the Rtf setter reads it
		/// </summary>
		public new void Paste()
		{
			IDataObject data = Clipboard.GetDataObject();
			// Clipboard RTF goes through the same two conversions as Rtf; with no UnicodeText on
			// the clipboard, every three- or four-digit escape is converted.
			if ((data != null) && data.GetDataPresent(DataFormats.Rtf)) this.SelectedRtf = DropLastPar(UnicodeEscapes((string)data.GetData(DataFormats.Rtf), data.GetData(DataFormats.UnicodeText) as string));
			else base.Paste();
		}
		/// <summary>
		/// if true, a right click shows the edit context menu (剪切, 复制, 粘贴, 全选);
		/// if false, the box has no context menu
		/// </summary>
		public bool ShowContextMenu
		{
			get{return this._showContextMenu;}
			set
			{
				this._showContextMenu = value;
				// The menu is only detached, not disposed, so setting true again brings it back.
				this.ContextMenu = value ? this.cmnuEdit : null;
			}
		}
		/// <summary>
		/// let the user choose the font of the selected text in a FontDialog
		/// </summary>
		public void SetSelectionFontFromFontDialog()
		{
			using (FontDialog dlg = new FontDialog())
			{
				// SelectionFont is null when the selection mixes fonts
				dlg.Font = (this.SelectionFont != null) ? this.SelectionFont : this.Font;
				if (dlg.ShowDialog() == DialogResult.OK) this.SelectionFont = dlg.Font;
			}
		}
		/// <summary>
		/// let the user choose the colour of the selected text in a ColorDialog
		/// </summary>
		public void SetSelectionColorFromColorDialog()
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.Color = this.SelectionColor;
				if (dlg.ShowDialog() == DialogResult.OK) this.SelectionColor = dlg.Color;
			}
		}
		/// <summary>
		/// 清除格式: the whole text gets the box's own font and colour and no bullet,
		/// the caret/selection stays where it was
		/// </summary>
		public void ClearFormat()
		{
			int start = this.SelectionStart;
			// SelectedText.Length rather than SelectionLength: Mono counts line breaks twice in SelectionLength
			int length = this.SelectedText.Length;
			// The formatting is set on the whole text, and the old selection is restored below.
			this.SelectAll();
			this.SelectionFont = this.Font;
			this.SelectionColor = this.ForeColor;
			this.SelectionBullet = false;
			// Mono keeps an empty run with the old format at the very start, text typed there would get it back
			this.Select(0, 0);
			this.SelectionFont = this.Font;
			this.SelectionColor = this.ForeColor;
			// The length measured above is used, so the same characters end up selected again.
			this.Select(start, length);
		}
		/// <summary>
		/// 插入行号: puts "1. ", "2. ", ... at the start of the lines touched by the selection,
		/// or of every line when nothing is selected
		/// </summary>
		public void InsertLineNum()
		{
			string text = this.Text;
			bool hasSelection = this.SelectedText.Length > 0;
			int from = hasSelection ? this.SelectionStart : 0;
			int to = hasSelection ? from + this.SelectedText.Length : text.Length;
			// line starts are counted in Text, whose indices are the selection positions
			// ("\n" ends a line; under Mono a "\r\n" set through Text stays "\r\n" and counts two)
			ArrayList lineStarts = new ArrayList();
			// This goes back to the start of the line holding from: for "ab\ncd" and from = 4,
			// LastIndexOf gives 2 and pos = 3. With no '\n' before from, -1 + 1 gives 0.
			int pos = (from == 0) ? 0 : text.LastIndexOf('\n', from - 1) + 1;
			do
			{
				lineStarts.Add(pos);
				// On the last line IndexOf gives -1, so pos becomes 0 and the loop ends. A line
				// starting exactly at to is not numbered, so a selection ending just after a line
				// break stops before the next line. Empty text still yields one start, 0, and gets
				// "1. ".
				pos = text.IndexOf('\n', pos) + 1;
			} while ((pos > 0) && (pos < to));
			// insert from the last line to the first so the earlier positions stay valid
			int added = 0;
			for (int i = lineStarts.Count - 1; i >= 0; i--)
			{
				// Numbers count from 1 at the first touched line, not from the top of the text.
				string num = (i + 1).ToString() + ". ";
				this.Select((int)lineStarts[i], 0);
				this.SelectedText = num;
				added += num.Length;
			}
			// The new selection runs from the first numbered line's start to the old end, shifted
			// by all inserted characters: two lines get "1. " and "2. ", so added = 6.
			if (hasSelection) this.Select((int)lineStarts[0], to + added - (int)lineStarts[0]);
			else this.Select(0, 0);
		}
		/// <summary>
		/// 插入图片: inserts a picture file at the caret, as a PNG picture in RTF
		/// </summary>
		public void InsertImage()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "图片文件|*.bmp;*.jpg;*.jpeg;*.gif;*.png|所有文件|*.*";
				if (dlg.ShowDialog() != DialogResult.OK) return;
				try
				{
					// Disposing the image right after building its RTF releases the file, which
					// Image.FromFile keeps open while the image lives.
					using (Image img = Image.FromFile(dlg.FileName))
					{
						// The picture replaces the current selection.
						this.SelectedRtf = GetImageRtf(img);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("插入图片时出错：" + ex.Message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// move the caret to the beginning of the text
		/// </summary>
		public void MoveToBegin()
		{
			this.Select(0, 0);
			this.ScrollToCaret();
		}
		/// <summary>
		/// move the caret to the end of the text
		/// </summary>
		public void MoveToEnd()
		{
			this.Select(this.TextLength, 0);
			this.ScrollToCaret();
		}
		/// <summary>
		/// 放大: each call enlarges the view by 0.5, after 3.0 it goes back to 1.0
		/// </summary>
		public void ZoomIn()
		{
			float zoom = this.ZoomFactor + 0.5f;
			// The steps are 1.0, 1.5, 2.0, 2.5, 3.0, then back to 1.0; a factor such as 2.7 set
			// elsewhere goes to 3.2 and wraps.
			if (zoom > 3.0f) zoom = 1.0f;
			this.ZoomFactor = zoom;
		}
		/// <summary>
		/// 查找替换: shows the find and replace dialog for this box
		/// </summary>
		public void FindAndReplace()
		{
			// One dialog is kept and reused. Closing a modeless form disposes it, so a new one is
			// made then.
			if ((this.frmFind == null) || this.frmFind.IsDisposed)
			{
				this.frmFind = new frmFindReplace(this);
				// Owned by the containing form, the dialog stays above it; FindForm is null when
				// the box sits on no form.
				this.frmFind.Owner = this.FindForm();
			}
			this.frmFind.Show();
			this.frmFind.Activate();
		}
		/// <summary>
		/// 打印: prints the text after the user confirms a PrintDialog
		/// </summary>
		public void Print()
		{
			try
			{
				using (PrintDocument doc = new PrintDocument())
				using (PrintDialog dlg = new PrintDialog())
				{
					doc.PrintPage += new PrintPageEventHandler(this.printDocument_PrintPage);
					dlg.Document = doc;
					dlg.UseEXDialog = true;	// without it the dialog does not show on 64-bit Windows
					if (dlg.ShowDialog() != DialogResult.OK) return;
					// The text is captured only after the user confirms, and printPos is reset so
					// every print starts at the first character.
					this.printText = this.Text;
					this.printPos = 0;
					doc.Print();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("打印时出错：" + ex.Message, "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion
		/// <summary>
		/// Mono's \'XXXX escapes given as \uN? (see Rtf); a two-digit \'XX followed by digits or A-F
		/// looks the same, so where the text is known a code is taken only if the text holds its character
		/// </summary>
		private static string UnicodeEscapes(string rtf, string text)
		{
			return Regex.Replace(rtf, @"\\'([0-9A-F]{3,4})", delegate(Match m)
			{
				string hex = m.Groups[1].Value;
				while ((text != null) && (hex.Length > 2) && (text.IndexOf((char)Convert.ToInt32(hex, 16)) < 0)) hex = hex.Substring(0, hex.Length - 1);
				if (hex.Length == 2) return m.Value;
				return "\\u" + (short)Convert.ToInt32(hex, 16) + "?" + m.Groups[1].Value.Substring(hex.Length);
			});
		}
		/// <summary>
		/// Mono ends the last line of the RTF it writes with \par and reads that \par back as one more line
		/// </summary>
		private static string DropLastPar(string rtf)
		{
			// Only a \par right before the final closing brace at the end of the string is
			// removed.
			return Regex.Replace(rtf, @"\\par\s*\}\s*$", "}");
		}
		/// <summary>
		/// Ctrl+V pastes as 粘贴 does
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Ctrl+V is routed to this Paste instead of the base handling; returning true marks
			// the key as handled.
			if (keyData != (Keys.Control | Keys.V)) return base.ProcessCmdKey(ref msg, keyData);
			this.Paste();
			return true;
		}
		/// <summary>
		/// the RTF of a picture: a \pict group holding the picture as PNG
		/// </summary>
		private static string GetImageRtf(Image img)
		{
			MemoryStream ms = new MemoryStream();
			img.Save(ms, ImageFormat.Png);
			StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi{\pict\pngblip");
			// \picwgoal and \pichgoal are in twips: 15 a pixel at 96 dpi
			rtf.AppendFormat(@"\picw{0}\pich{1}\picwgoal{2}\pichgoal{3} ", img.Width, img.Height, img.Width * 15, img.Height * 15);
			// Each byte is written as two lowercase hex digits, so the RTF is about twice the
			// PNG's size.
			foreach (byte b in ms.ToArray())
			{
				rtf.Append(b.ToString("x2"));
			}
			rtf.Append("}}");
			return rtf.ToString();
		}
		/// <summary>
		/// lays out one page of the text within the margins
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			string rest = this.printText.Substring(this.printPos);
			int chars, lines;
			// LineLimit: only whole lines are counted and drawn, a cut last line goes to the next page
			using (StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
			{
				// chars is how many characters of rest fit within the margins as whole lines.
				e.Graphics.MeasureString(rest, this.Font, e.MarginBounds.Size, format, out chars, out lines);
				e.Graphics.DrawString(rest.Substring(0, chars), this.Font, Brushes.Black, e.MarginBounds, format);
			}
			this.printPos += chars;
			// When chars is 0, as with a line taller than the margins, the job ends instead of
			// printing the same empty page forever.
			e.HasMorePages = (chars > 0) && (this.printPos < this.printText.Length);
		}
		private void mnuCut_Click(object sender, System.EventArgs e)
		{
			this.Cut();
		}
		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			this.Copy();
		}
		private void mnuPaste_Click(object sender, System.EventArgs e)
		{
			this.Paste();
		}
		private void mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			this.SelectAll();
		}
	}//end of class
}//end of namespace
