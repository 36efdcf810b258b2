/*
 * Base class that raises PropertyChanged for derived setters. CallerMemberName supplies the
 * calling property's name when NotifyPropertyChanged is called without an argument, and nothing is
 * raised when there are no subscribers.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Console.Shared
{
	public class INotifyPropertyChangedImpl : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		protected void NotifyPropertyChanged([CallerMemberName] string PropName = "") // Optional - Only ever needed by applications requiring caller name (.NET 4.5 and higher)
		{
			if (PropertyChanged != null)
				PropertyChanged.Invoke(this, new PropertyChangedEventArgs(PropName));
		}
  }
}
