/*
 * Holds one row of a Table2: a link to the owning table and one styled-text cell per column.
 * Table2.AddRow creates rows, sizing Cells to the column count and setting Table. The lookups here
 * find a column by its title in Table.Columns, then read this row's cell at that position.
 */
using System;
using System.Linq;



namespace RowData
{
	internal class TableRow
	{
		/// <summary>
		/// Owning table, whose Columns array supplies the titles the lookups match against.
		/// </summary>
		internal TableData.Table2 Table;
		/// <summary>
		/// One slot per column; a slot may stay null until something assigns it.
		/// </summary>
		internal Labels.StyledText[] Cells;
		
		internal Labels.StyledText
		this[int index]
		{
			[System.Runtime.CompilerServices.
			MethodImpl(System.Runtime.CompilerServices.
			MethodImplOptions.NoInlining)]
			get
			{
				return Cells[index];
			}
			[System.Runtime.CompilerServices.
			MethodImpl(System.Runtime.CompilerServices.
			MethodImplOptions.NoInlining)]
			set
			{
				Cells[index] = value;
			}
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal
		TableRow()
		{
			Table=null;
			// Both fields stay null until AddRow sets them, so a bare row has no cells.
			Cells=null;
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal void Fill(System.Data.DataRow dataRow)
		{
			// Copies the DataRow by position, so dataRow needs at least Cells.Length columns; each
			// value becomes its ToString text.
			for(int index=0;index<Cells.Length;index++)
				this[index]=new Labels.
				StyledText(dataRow[index].ToString(),this);
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal string FindValueByKey(
		FileRecord key)
		{
			// The flag is cleared first, so it ends true only when a value was found.
			key.IsFlagged=false;
			if(Cells == null)return null;
		var matches=Table.Columns.
		Where(F=>{
		if(F.GetTitle()==key.Text)return true;return false;}).ToList();
		// A title shared by two columns, or matching none, gives null rather than picking one.
		if(matches.Count != 1)return null;
		int indx=Array.IndexOf(Table.Columns,matches[0]);
		if(indx != -1)
		{
			key.IsFlagged=true;
			// An unset cell reads as an empty string, while null is kept for "no such column".
			return this[indx]==null?"":this[indx].text;
		}
		else return null;
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal string FindValueByName(string name)
		{
		if(Cells == null)return null;
		var matches=Table.Columns.
		Where(F=>{
		if(F.GetTitle()==name)return true;return false;}).ToList();
		

		if(matches.Count != 1)return null;
		int indx=Array.IndexOf(Table.Columns,matches[0]);
		if(indx != -1)
		return this[indx]==null?"":this[indx].text;
		return null;
		}


	}
}
