/*
 * Builds rich text table markup from rows of cells. RTBTableRowCollection wraps an ArrayList of
 * rows, and RTBTable owns one. ConvertTableToRT walks the rows in order. For each row it emits a
 * row header, then cell boundaries spread evenly over the text box width, then every cell's image
 * and text. It ends with a closing paragraph.
 */
using System;
using System.Drawing;



namespace Torrimex.Navsuite.Common.UI
{
	/// <summary>
	/// Summary description for RTBTableRowCollection.
	/// </summary>
	public class RTBTableRowCollection
	{
		public int Count
		{
			get 
			{
				return this.RowArray.Count;
			}
		}

		public System.Collections.ArrayList Rows
		{
			get
			{
				return this.RowArray;
			}
		}

		private System.Collections.ArrayList RowArray;

		public RTBTableRowCollection()
		{
			RowArray = new System.Collections.ArrayList();
		}

		public void Add(RTBTableRow row)
		{
			this.RowArray.Add(row);
		}

		public void Remove(RTBTableRow row)
		{
			this.RowArray.Remove(row);
		}

		/// <summary>
		/// An index at or past Count is ignored rather than thrown on.
		/// </summary>
		public void RemoveAt(int index)
		{
			if(this.RowArray.Count > index)
			{
				this.RowArray.RemoveAt(index);
			}
		}

		public int GetIndexAt(RTBTableRow row)
		{
			return this.RowArray.IndexOf(row);
		}

		public void Clear()
		{
			this.RowArray.Clear();
		}
	}

	/// <summary>
	/// Summary description for RTBTable.
	/// </summary>
	public class RTBTable
	{
		const string rowHeader = "\\trowd\\trgaph108\\trleft-108\\trbrdrl\\brdrs\\brdrw10 \\trbrdrt\\brdrs\\brdrw10 \\trbrdrr\\brdrs\\brdrw10 \\trbrdrb\\brdrs\\brdrw10 \\trpaddl108\\trpaddr108\\trpaddfl3\\trpaddfr3\r\n";
		const string cellHeader = "\\clvertalc\\clbrdrl\\brdrw10\\brdrs\\clbrdrt\\brdrw10\\brdrs\\clbrdrr\\brdrw10\\brdrs\\clbrdrb\\brdrw10\\brdrs \\cellx";
		const string cellStart = "\\pard\\intbl\\qc\\f0\\fs24 ";
		const string cellNext = "\\cell ";
		const string cellEnd = "\\cell";		
		const string rowEnd = "\\row";

		private RTBTableRowCollection tabrows = new RTBTableRowCollection();
		
		public RTBTableRowCollection Rows
		{
			get 
			{
				return tabrows;
			}
		}

		/// <summary>
		/// Taken from the first row alone, so at least one row must exist; with none, Rows[0]
		/// throws.
		/// </summary>
		public int ColumnCount
		{
			get
			{
				return ((RTBTableRow)tabrows.Rows[0]).CellCount;
			}
		}

		/// <summary>
		/// Used to convert the table into a rich text string
		/// that you can use to insert into your rich text box
		/// </summary>
		public string ConvertTableToRT(NavRichTextEditBox richTextBox, Font font)
		{
			string tabText = string.Empty;

			int rowCount = 0;

			//Loop through rows
			foreach(RTBTableRow row in Rows.Rows)
			{
				int cellPosition = 0;
				// Each row is split evenly by its own cell count, so rows may have different
				// column counts. Example: width 300 with 3 cells gives cellWidth 100, rtfCellWidth
				// 1400 and boundaries 1400, 2800, 4200.
				int cellWidth = richTextBox.Width/row.CellCount;
				int rtfCellWidth = 14*cellWidth;
				
				string[] cellPositions = new string[row.CellCount];
				
				for(int k = 0; k < row.CellCount; k++)
				{
					cellPosition +=rtfCellWidth;
					cellPositions[k] = cellPosition.ToString();
				}
				
				tabText += rowHeader;

				foreach(string position in cellPositions)
				{
					tabText += cellHeader + position;
				}

				int cellCount = 0;
				//Loop through cells
				foreach(RTBCell cell in row.CellValues)
				{
					// Only a row's first cell opens its paragraph; the first row also gets the
					// alignment and font settings of cellStart.
					if(cellCount == 0)
					{
						if(rowCount == 0)
						{
							tabText += cellStart;
						}else
						{
							tabText += "\\pard\\intbl ";
						}
					}
				//grab image and resize into cell
					if(cell.isImage)
					{
						// The image is resized to the pixel cell width before its rich text is
						// produced.
						cell.cellImage.SetImageSize(cellWidth);
						tabText += cell.cellImage.GetRichText(richTextBox);
					}

					tabText += cell.textValue == null ? string.Empty : cell.textValue;
					tabText += cellNext;
					cellCount++;
				}

				// Drops the space after the last cell separator before the row terminator is
				// added.
				tabText = tabText.TrimEnd(" ".ToCharArray());
				tabText += rowEnd;
				rowCount++;
			}
			tabText += "\r\n\\pard\\par\r\n";
			return tabText;
		}
	}
}
