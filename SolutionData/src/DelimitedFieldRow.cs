/*
 * Gives rows of delimited fields index-based get and set access with change notification, and
 * gives list-backed solution files a lazily loaded row list with a find/replace helper for one row
 * field. FindHelper runs each search string over a field value. When replacing, it writes the new
 * text back through reflection on the named property and searches on in the updated text.
 * Otherwise it records one DelimitedFieldRowFindItem with a 1-based row number and stops. Reading
 * Rows always calls Load first, so row data appears on first access.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;  // attributes
using System.ComponentModel;  // PropertyChanged event

namespace SolutionData
{
	public abstract class DelimitedFieldRow : INotifyPropertyChanged
	{
        protected List<string> _Fields;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The compiler fills in the calling member's name, so a property setter can call this
        /// without arguments. With no subscribers nothing is raised.
        /// </summary>
        protected void NotifyPropertyChanged( [CallerMemberName] string propertyName = "" )
        {
            if ( this.PropertyChanged != null )
                this.PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
        }

		public string GetField ( int Index )
		{
			// An index outside the list gives an empty string rather than an exception, so a short
			// row reads as having blank trailing fields.
			if ( Index < 0 || Index >= _Fields.Count )
				return "";
			return _Fields[Index];
		}
		public void SetField ( int Index, string value )
		{
			if ( _Fields == null )
				_Fields = new List<string>();
			// Pads with empty fields up to the index, so SetField(3, "x") on an empty row leaves
			// three empty fields followed by x.
			while( _Fields.Count < Index+1 )
				_Fields.Add( "" );
			_Fields[Index] = value;
		}

	}

	public class DelimitedFieldRowFindItem : FindItem
	{
        public object Row;
        public string FieldName;

        public DelimitedFieldRowFindItem( SolutionItem Item, object Row, int RowNum, string ItemName, string FieldName, string Text)
        {
            this.Item = Item;
            this.Row = Row;
            this.FieldName = FieldName;
            this.Text = Text;
 
            // RowNum is expected 1-based. The text comes from a resource format filled with the
            // owner's name, row number, field name and item name.
            this.Description = String.Format ( Resources.DELIMITEDFIELDROW_FIND, Item.Name, RowNum, FieldName, ItemName );
        }
    }

    [Serializable]
	public abstract class ListSolutionFile<T> : SolutionFile
	{
        protected System.ComponentModel.BindingList<T> _Rows;

        public ListSolutionFile():base ()
        {
        }
        public ListSolutionFile( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ):base (info,context)
        {
        }

        public override bool IsLoaded
        {
            get { return _Rows != null; }
            set
            {
                // Only assigning false unloads. Assigning true is ignored, because data is loaded
                // by reading Rows.
                if ( value )  // not set to false
                    return;
                if ( !IsLoaded )
                    return;
                _Rows = null;
            }
        }

        [System.ComponentModel.Browsable ( false )]
        public System.ComponentModel.BindingList<T> Rows
        {
            get
            {
                Load ( null );
                return _Rows;
            }
        }
        public void FindHelper( string ItemName, T Row, SolutionData.FindParams Params, List<FindItem> Found, string FieldName, string Value )
        {
            foreach (string SearchString in Params.SearchText)
            {
                List<int> FindChars = Console.Shared.FindHelper.FindChanInLine(Value, SearchString, Params.FindType);

                if (FindChars != null && FindChars.Count > 0)
                {
                    if (Params.IsReplacing )
                    {
                        string NewValue = Value;
                        Console.Shared.FindHelper.ReplaceChanInLine(ref NewValue, SearchString, Params.ReplaceText, FindChars);
                        // The property named by FieldName must exist and accept a string. The
                        // updated value is kept so that later search strings see earlier
                        // replacements.
                        Row.GetType().GetProperty( FieldName ).SetValue( Row, NewValue );  //reset for next search
                        Value = NewValue;
                        Params.ReplaceCount += FindChars.Count;
                    }
                    else
                    {
                        // IndexOf is 0-based, so the first row is reported as row 1.
                        int RowNum = Rows.IndexOf ( Row ) + 1;
                        Found.Add( new DelimitedFieldRowFindItem( this, Row, RowNum, ItemName, FieldName, Value ) );
                        // One result per field is enough, so the remaining search strings are
                        // skipped.
                        return;
                    }
                }
            }
        }
    }
}
