using System.Windows.Forms;
namespace PublicUIComponent
{
	/// <summary>
	/// SuperListBox class inherits from ListBox
	/// and keeps a tag beside each item's text
	/// </summary>
	public class SuperListBox : System.Windows.Forms.ListBox
	{
		/// <summary>
		/// one item of the list: its text is shown, its tag is kept
		/// </summary>
		private class SuperListBoxItem
		{
			public string Text;
			public object Tag;
			public SuperListBoxItem(string text, object tag)
			{
				Text = text;
				Tag = tag;
			}
			/// <summary>
			/// The ListBox shows each item through ToString, so only Text is displayed.
			/// </summary>
			public override string ToString()
			{
				return Text;
			}
		}
		/// <summary>
		/// add an item with its text and tag
		/// </summary>
		public int Add(string text, object tag)
		{
			return this.Items.Add(new SuperListBoxItem(text, tag));
		}
		/// <summary>
		/// get the tag of the item at index
		/// </summary>
		public object GetItemTag(int index)
		{
			// An item added through Items directly is no SuperListBoxItem, so the cast gives null
			// and reading Tag throws.
			return (this.Items[index] as SuperListBoxItem).Tag;
		}
		/// <summary>
		/// remove the item at index
		/// </summary>
		public void RemoveAt(int index)
		{
			this.Items.RemoveAt(index);
		}
		/// <summary>
		/// remove all items
		/// </summary>
		public void Clear()
		{
			this.Items.Clear();
		}
	}
}
