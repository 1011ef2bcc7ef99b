/*
 * Builds and holds a grid of text cells: titled columns plus rows of StyledText. A table can be
 * filled by hand, from a DataTable, from a file, or from text bands by grouping annotations into
 * columns by their horizontal extent. The loaders from a DataTable and from a file, Save, and
 * FindValue all treat Rows[0] as a header row whose cell texts name the columns. InitColumns must
 * run before AddRow, because AddRow sizes each row from Columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Windows.Forms;
using Snow;
using App.Geometry.Extensions;

namespace TableData
{
	internal class
	Table2
	{
		internal List<RowData.TableRow> Rows;

		internal Grid.Cell[] Columns;

		/// <summary>
		/// Indexed as column then row; an unset cell yields a new empty StyledText that is not
		/// stored in the row.
		/// </summary>
		internal Labels.
		StyledText this[int column, int row]
		{
			[System.Runtime.CompilerServices.
			MethodImpl(System.Runtime.CompilerServices.
			MethodImplOptions.NoInlining)]
			get {
			Labels.StyledText cell=Rows[row][column];
			if(cell == null)
			return new Labels.
			StyledText("",Rows[row]);
			else return cell;
			}
		}

		/// <param name="count">Если <see cref="ColName"/> задаётся, то этот параметер не действует и
		/// размер масива будет равен длинне <see cref="ColName"/></param>
		/// <param name="ColName">Имена столбцов которые будут присвоены масиву <see cref="Columns"/> по порядку</param>
		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal void InitColumns(int count,List<string> 
		ColName=null)
		{
			if (ColName != null)
				count = ColName.Count;
			Columns=new Grid.Cell[count];
			for(int index=0;index<count;index++)
			{
				Columns[index]=new Grid.Cell();
				Columns[index].SetIndex(index);
				// Without names, titles are a fixed prefix plus the 1-based index, so column 0
				// gets suffix 1.
				Columns[index].SetTitle(ColName!=null ? ColName[index] : ("вар" + (index + 1).ToString()));
				Columns[index].SetOwner(this);
			}
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal RowData.
		TableRow AddRow()
		{
			// Returns null until InitColumns has run, since there is no width to size the row by.
			if(Columns==null)return null;
			RowData.
			TableRow row=new RowData.TableRow();
			row.Cells=new Labels.StyledText[Columns.Length];
			row.Table=this;
			Rows.Add(row);
			return row;
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal DataTable ToDataTable()
		{
			DataTable table=new DataTable();
			for(int index=0;index<Columns.Length;index++)
			{
				// Every column is typed as string; DataTable rejects a repeated title, so
				// duplicate column titles make this throw.
				table.Columns.Add(Columns[index].GetTitle(), Type.GetType("System.String"));
			}
			foreach(RowData.TableRow F in Rows)
			{
				DataRow dataRow=table.NewRow();
				for(int column=0;column<Columns.Length;column++){if(F[column] != null)
				dataRow[column]=F[column].ToString();else dataRow[column]="";}
				table.Rows.Add(dataRow);
			}
			return table;
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal int GetColumnWidth(int column)
		{
			// Width counts characters with a floor of 3, then is scaled by 11 per character. For a
			// longest text of 7 characters the result is 77; for empty or missing text it is 33.
			int width=3;
			if(Rows == null || Rows.Count == 0)return width;
			if(Rows[0].Cells.Length < 1
			|| Rows[0].Cells.Length < column)return width;
			for(int index= 0;index<Rows.Count;index++)
			{
				Labels.
				StyledText cell= Rows[index].Cells[column];
				if(cell == null)continue;
				string text=cell.text;
				if(string.IsNullOrEmpty(text))continue;
				width=Math.Max(width,text.Length);
			}
			return width*11;
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal
		Table2()
		{
			Rows=null;Columns=null;
			Rows = new List<RowData.TableRow>();
		}


		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal static Table2 CreateSample()
		{
			Table2 table=new Table2();
			table.InitColumns(1,new List<string>{"Регион"});
			table.AddRow();
			table.Rows[0][0]=
			new Labels.StyledText("Филимоновская 75",table.Rows[0]);
			return table;
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal
		Table2
		(List<Bands.
		Band>txts)
		{
		txts.Sort(delegate(Bands.
		Band t1,
		Bands.
		Band t2)
		{
			// Compares t2 to t1, so bands are ordered by minY from highest to lowest, and rows
			// follow that order.
			return t2.minY.CompareTo(t1.minY);
		});

		List<double[]> XS=new List<double[]>();
		txts.ForEach(
		delegate(Bands.Band F)
		{
			F.MergeSpans(XS);
		});
		XS.Sort(
		delegate(double[] left,double[] right)
		{
			return left[0].CompareTo(right[0]);
		});
		// Returns the first merged span that overlaps the given [X1, X2] range, or -1 when none
		// overlaps.
		Func<double[],int>getIndex=
		delegate(double[] xs)
		{
			for(int index=0;index<XS.Count;index++)
			{
				if(XS[index][0] < xs[1]
				&& XS[index][1] > xs[0]
				)
					return index;
			}
			return -1;
		};
		Rows=new List<RowData.TableRow>();
		InitColumns(XS.Count);
		txts.ForEach(
		delegate(Bands.
		Band F)
		{
		RowData.
		TableRow xs=this.AddRow();

		Bands.Band tl
			=new Bands.Band();


		// Groups consecutive annotations that overlap the x range of the group's first one. For
		// bounds [0,10], [5,12], [20,30], the first two form a group (5<10 and 12>0), and i=j-1
		// makes the next pass start at [20,30].
		for(int i=0;i<F.Count;i++)
		{
			tl.Add(F[i]);
			bool end= i == F.Count-1;
			double X1=tl[0].bounds.X1;
			double X2=tl[0].bounds.X2;
			int j=i+1;
			while(!end)
			{
				if(j>=F.Count)break;
				Annotations.Annotation F2=F[j];
				if( X1<F2.bounds.X2 &&
				X2>F2.bounds.X1)
				{
					j++;tl.Add(F2);
				}
				else end=true;
			}
			i=j-1;
			var id= getIndex(new double[]{X1,X2});
			if(id!=-1)
			{
				// Stacked pieces are ordered by Y1, highest first, before their texts are joined
				// into one cell.
				if(tl.Count>1)tl.Sort((t1, t2) =>
				t2.bounds.Y1.CompareTo(t1.bounds.Y1));
				string joined=string.Join
				("° ",tl);
				xs[id]=new Labels.
			StyledText(joined,xs);
			}
			tl=new Bands.Band();
		}

		});
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal
		Table2
		(DataTable table)
		{
			Rows=null;Columns=null;
			// Column names come from the first data row, which is also added below as Rows[0], so
			// the header stays in the rows.
			var names=table.Rows[0].ItemArray.Select(F=>
			F.ToString()).ToList();
			InitColumns(table.Columns.Count,names);
			Rows = new List<RowData.TableRow>();
			foreach(DataRow dataRow in table.Rows)
			{
				RowData.TableRow row=
				AddRow();
				row.Fill(dataRow);
			}
		}


		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal static void ShowTable(Table2 table,object sender)
		{
			if(GalriLio.VerClass.AirTable == null
				|| GalriLio.VerClass.AirTable.IsDisposed)
					GalriLio.VerClass.AirTable = new GalriLio.AirTableFrom();
			GalriLio.VerClass.AirTable.ShowTable(table);
			GalriLio.VerClass.AirTable.Show();
		}


		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal static Table2 Load(string path)
		{
			Table2 table=new Table2();
			SnowFile file=SnowFile.OpenFile(path);
		// The header text must match exactly, or the file is rejected with null.
		if(file.ReadText(GalriLio.VerClass.TextEncoding)!="AIRFormat1.3")return null;

		// Skips the byte Save writes after the header; the read order must mirror Save.
		file.ReadByte();

		var names=GeometryHelpers.ReadStrings(file).ToList();
		// A count of 0 is ignored, because the names list sets the column count.
		table.InitColumns(0,names);

		int count=file.ReadInt32();
		while(count>0)
		{
			var row=table.AddRow();
			for(int i=0;i<names.Count;i++)
			{
				row[i]=
				new Labels.StyledText(file.
				ReadText(GalriLio.VerClass.TextEncoding),row);
			}
			count--;
		}

		return table;
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal void Save(string path)
		{
			// Saves nothing when there are fewer than two rows, since Rows[0] serves as the
			// header.
			if(Rows.Count<2)return;
			SnowFile file=new SnowFile();

			file.WriteText("AIRFormat1.3", GalriLio.VerClass.TextEncoding);

			file.WriteByte(0);

			int columnCount=Columns.Length;
			// Column names are written from Rows[0]'s texts, yet every row, including Rows[0], is
			// also written below.
			GeometryHelpers.WriteStrings(file, Rows[0].Cells.Select(F=>F==null?"":F.text).ToList());

			int rowCount=Rows==null?
			0 : Rows.Count;

			file.WriteInt32(rowCount);

			for(int i=0;i<rowCount;i++)
			{
				for(int k=0;k<columnCount;k++)
				{
				// Reads through the table indexer, so unset cells are written as empty text.
				string cellText=this[k,i].text;
				if(cellText == null)cellText="";
				file.WriteText(cellText, GalriLio.VerClass.TextEncoding);
				}
			}

			file.SaveFile(path);
		}

		[System.Runtime.CompilerServices.
		MethodImpl(System.Runtime.CompilerServices.
		MethodImplOptions.NoInlining)]
		internal string FindValue(string name,string column)
		{
			// Matches rows by their first cell's text, and only the first match is used.
			var F2= Rows.Where(F=>F.	Cells[0] != null && F.Cells[0].text == name);
			var F3=F2.ToArray();
			if(F3==null || F3.Length==0)return "";
			// Finds the column by the header text in Rows[0]; an unmatched row or column gives "".
			for(int i=0;i<Rows[0].Cells.Length;i++)
			{
				if(Rows[0].Cells[i]==null)continue;
				string cellText=Rows[0].Cells[i].text;
				if(cellText!=column)continue;
				return F3[0].Cells[i]==null?"":F3[0].Cells[i].text;
			}
			return "";
		}

	}
}
