using System;
using System.Collections;
using System.Collections.Generic;

namespace LANTAFEN.Windows.Forms
{
	/// <summary>
	/// TableCellCollection class.
	/// </summary>
	public class TableCellCollection<T> : IEnumerable, IDisposable
	{
		private bool disposed = false;

		private List<T> _Cells = new List<T>();

		#region Properties

		/// <summary>
		/// Gets the Cells element.
		/// </summary>
		protected List<T> Cells
		{
			get { return _Cells; }
		} // Property

		/// <summary>
		/// Gets the Count element.
		/// </summary>
		public int Count
		{
			get
			{
				return this.Cells.Count;
			}
		} // Property

		/// <summary>
		/// Add new cell at end.
		/// </summary>
		public void Add( T cell )
		{
			Cells.Add( cell );
		} // Add()

		/// <summary>
		/// Insert new cell at index.
		/// </summary>
		public void Insert( T cell, int index )
		{
			// The arguments are in the reverse order of List.Insert. An index equal to Count
			// appends.
			Cells.Insert( index, cell );
		} // Insert()

		/// <summary>
		/// Remove cell at index.
		/// </summary>
		public void Remove( int index )
		{
			// Later cells shift down one index.
			Cells.RemoveAt( index );
		} // Remove()

		/// <summary>
		/// Empty list.
		/// </summary>
		public void Clear()
		{
			Cells.Clear();
		} // Clear()

		/// <summary>
		/// Get/Set element with a specific index.
		/// </summary>
		public virtual T this[ int i ]
		{
			get
			{
				// Reads at or past Count return default(T) rather than throwing, so an empty slot
				// and a stored default value look alike.
				if( i >= Cells.Count )
					return default( T );

				return Cells[ i ];
			} // Get

			set
			{
				// Writes at or past Count are ignored; the collection grows only through Add or
				// Insert.
				if( i < Cells.Count )
					Cells[ i ] = value;
			} // Set
		} // Property Item

		#endregion

		#region Methods

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>An IEnumerator for the collection.</returns>
		public IEnumerator GetEnumerator()
		{
			// Adding or removing cells during enumeration makes the enumerator throw.
			return ( IEnumerator )Cells.GetEnumerator();
		} // GetEnumerator()

		/// <summary>
		/// Destructor.
		/// </summary>
		~TableCellCollection()
		{
			// Passes false so the finalizer leaves Cells untouched.
			Dispose( false );
		}

		/// <summary>
		/// Dispose pattern implementation.
		/// Clean up any resources being used.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Dispose pattern implementation.
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose( bool disposing )
		{
			// Check to see if Dispose has already been called.
			if( !disposed )
			{
				// If disposing equals true, dispose managed resources.
				if( disposing )
				{
					// Dispose managed resources.
					Cells.Clear();
				} // Managed types cleanup
			}
		}

		#endregion
	} // TableCellCollection class
} // Namespace
