using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Console
{
	/// <summary>
	/// Holds at most 12 items: when a 13th item is added it is removed again, and the change event
	/// is not raised for that add.
	/// </summary>
	public class ObservableCollectionEx<T> : ObservableCollection<T>
	{
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// The newly added item is removed again at the index where it was inserted.
			if (this.Items.Count > 12)
				this.Items.RemoveAt(e.NewStartingIndex);
			else
				base.OnCollectionChanged(e);
		}
	}
}
