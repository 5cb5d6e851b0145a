using System;
using System.Windows.Forms;
using System.Drawing;

namespace Welmevel.RYControls
{
	public class RYGridView : DataGridView
	{
		public RYGridView.TopRow topRow;
		private string[] _TitleHeader; 
		private System.ComponentModel.IContainer components;

		public class TopRow
		{
			public RYGridView.TCells[] Cells;
			
			public TopRow(int colCount)
			{
				Cells = new RYGridView.TCells[colCount]; 
				for(int i=0;i<colCount;i++)
				{
					Cells[i] = new RYGridView.TCells();
				}
			}
		}
		public class TCells
		{
			private string _Text;
			private int _ColSpan;
			private int _SpanRowWith;
			private int _RelateIndex = -1;
			private bool _isColSpan;
			private bool _isMiddle;
			
			public TCells() { }
			public string Text
			{
				get { return _Text; }
				set { _Text = value; }
			}
			
			public int ColSpan
			{
				get { return _ColSpan; }
				set { _ColSpan = value; }
			}
			
			public int SpanRowWith
			{
				get { return _SpanRowWith; }
				set { _SpanRowWith = value; }
			}
			
			public int RelateIndex
			{
				get { return _RelateIndex; }
				set { _RelateIndex = value; }
			}
			
			public bool isColSpan
			{
				get { return _isColSpan; }
				set { _isColSpan = value; }
			}
			
			public bool isMiddle
			{
				get { return _isMiddle; }
				set { _isMiddle = value; }
			}
		}
		//
		// Summary:
		//     Initializes a new instance of the System.Windows.Forms.DataGridView class.
		public RYGridView()
		{
			InitializeComponent();
		}
		// Summary:
		//     Raises the System.Windows.Forms.Control.Paint event.
		//
		// Parameters:
		//   e:
		//     A System.Windows.Forms.PaintEventArgs that contains the event data.
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
		//
		// Summary:
		//     Raises the System.Windows.Forms.DataGridView.ColumnAdded event.
		//
		// Parameters:
		//   e:
		//     A System.Windows.Forms.DataGridViewColumnEventArgs that contains the event
		//     data.
		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			// The layout is rebuilt on every column add, which discards anything set through
			// TitleHeader. So TitleHeader must be assigned after all columns exist.
			topRow = new TopRow(this.Columns.Count); 
			base.OnColumnAdded(e);
		}
		
		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			// Custom drawing applies only to header cells (RowIndex -1) and only while at least
			// one entry is set.
			if(this.TitleHeader != null && e.RowIndex == -1 && this.TitleHeader.GetLength(0) > 0)
			{
				using (System.Drawing.Brush gridBrush = new SolidBrush(this.GridColor))
				using (System.Drawing.Brush backColorBrush = new SolidBrush(e.CellStyle.BackColor))
				{
					using (Pen gridLinePen = new Pen(gridBrush))
					{  
						// 清屏
						e.Graphics.FillRectangle(backColorBrush, e.CellBounds);
						
						// 给列表头里列中间分割线画边线
						e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
						
						//给列表头里除合并列下面之外的列加上右边分割线
						if(e.ColumnIndex > -1 && topRow != null && (topRow.Cells[e.ColumnIndex].ColSpan > 1 || topRow.Cells[e.ColumnIndex].isMiddle))
						{//判断列需要合并，画分割线 									 
							// Spanned columns other than the last get a right border only in the
							// lower half. This leaves the caption band above them undivided.
							e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top + e.CellBounds.Height / 2, e.CellBounds.Right - 1, e.CellBounds.Bottom);
						}
						else
						{//不需要合并
							e.Graphics.DrawLine(gridLinePen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);								 
						}
						
						// This horizontal line splits a spanned header cell into the caption band
						// above and the column name below.
						if(e.ColumnIndex > -1 && topRow.Cells[e.ColumnIndex].isColSpan)
						{//合并的列，增画中间的横线
							//半行为单位，一格有2行，已绘制了下边，然后绘制中间横线 无下边框							
							e.Graphics.DrawLine(gridLinePen, e.CellBounds.Left, e.CellBounds.Bottom - e.CellBounds.Height/2, e.CellBounds.Right, e.CellBounds.Bottom - e.CellBounds.Height / 2);								
						}
						
						if(e.ColumnIndex > -1 && topRow.Cells[e.ColumnIndex].RelateIndex >= 0 && topRow.Cells[e.ColumnIndex].Text != null)
						{//写顶部信息 如实验A
							//获得标题头合并列范围，刷新图形
							// The caption box is as wide as the whole span. It is shifted left by
							// the widths of every spanned column except the last. With widths 50,
							// 60 and 70, the box is 180 wide and starts 110 (plus 1) left of the
							// last cell, at the span's left edge.
							Rectangle brect = new Rectangle(e.CellBounds.X - 1 - this.GetSpanWidth(topRow.Cells[e.ColumnIndex].RelateIndex, 1), e.CellBounds.Y + 5, GetSpanWidth(topRow.Cells[e.ColumnIndex].RelateIndex, 0), e.CellBounds.Height/2);
							using (StringFormat format = new StringFormat())
							{
								format.Alignment = StringAlignment.Center;							
								e.Graphics.DrawString(topRow.Cells[e.ColumnIndex].Text, e.CellStyle.Font, System.Drawing.Brushes.Crimson, brect, format);								
							}
						}
						
						float posHeight = 0f;
						if(e.ColumnIndex >= 0)
						{
							if(topRow.Cells[e.ColumnIndex].isColSpan)
							{						
								// Names of spanned columns are centred vertically in the lower
								// half. Other names are centred in the full cell height.
								posHeight = e.CellBounds.Y + (e.CellBounds.Height/2) + (e.CellBounds.Height/2 - e.Graphics.MeasureString(Convert.ToString(e.Value), e.CellStyle.Font).Height)/2f;
							}
							else
							{
								posHeight = e.CellBounds.Y + (e.CellBounds.Height - e.Graphics.MeasureString(Convert.ToString(e.Value), e.CellStyle.Font).Height)/2f;
							}
							
							if(e.Value != null)
							{
								e.Graphics.DrawString(e.Value.ToString(), e.CellStyle.Font, System.Drawing.Brushes.Crimson, e.CellBounds.X+(e.CellBounds.Width - e.Graphics.MeasureString(e.Value.ToString(), e.CellStyle.Font).Width)/2, posHeight, System.Drawing.StringFormat.GenericDefault); 	
							}
						}
						
						// Paint the DataGridView cell content and indicate that the cell has been painted.
						e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
						// Marking the event handled keeps the grid from painting its default
						// header text over this drawing.
						e.Handled = true;
					}
				}
			}
			
			base.OnCellPainting(e);
		}
		
		[System.ComponentModel.Description("添加合并列表头信息，格式：合并列起始位置从1开始|列名称|占列个数Colspan")]
		public string[] TitleHeader
		{
			get
			{
				return this._TitleHeader;
			}
			set
			{
				this._TitleHeader = value;
				// Assigning entries parses them at once and repaints, so columns must already be
				// in place.
				this.SetHeader();
			}
		}
		
		private void SetHeader()
		{
			if(TitleHeader != null)
			{
				// 重建顶行，清掉上次设置的合并信息
				topRow = new TopRow(this.Columns.Count);
				for(int i=0; i<TitleHeader.GetLength(0); i++)
				{
					string strVal = TitleHeader[i];
					string[] tVal = strVal.Split('|');
					// Entries are "start|caption|count" with a 1-based start. For example, "3|Test
					// A|2" gives colIndex 2, ColSpan 2, and covers zero-based columns 2 and 3.
					int colIndex = Convert.ToInt32(tVal[0]) - 1;
					
					topRow.Cells[colIndex].Text = tVal[1];
					topRow.Cells[colIndex].ColSpan = Convert.ToInt32(tVal[2]);
					topRow.Cells[colIndex].isColSpan = true;
					
					for(int n = 1; n < Convert.ToInt32(tVal[2]); n++)
					{
						
						topRow.Cells[colIndex+n].Text = tVal[1];
						topRow.Cells[colIndex+n].isColSpan = true;
						
						// Only interior columns are marked isMiddle. The last spanned column keeps
						// the full-height right border that closes the group.
						if(n != Convert.ToInt32(tVal[2]) - 1)
						{
							topRow.Cells[colIndex+n].isMiddle = true;
						}
					}
					// The last column of a span holds the start index. The caption is drawn only
					// while that column is painted, so it lands on top of the cells already
					// painted to its left.
					topRow.Cells[colIndex+Convert.ToInt32(tVal[2])-1].RelateIndex = colIndex;
				}
			}
			this.Invalidate();
		}
		// 获取所有连起来的宽
		private int GetSpanWidth(int idx, int self)
		{			
		    int w = 0;			
			// This sums the widths of columns idx through idx+ColSpan-1-self. Passing self 0
			// covers the whole span, and passing 1 skips its last column.
			for(int i = idx; i < idx+topRow.Cells[idx].ColSpan-self; i++)
			{
				w += this.Columns[i].Width;
			}			
			return w;						
		}
		//
		// Summary:
		//     Releases the unmanaged resources used by the System.Windows.Forms.DataGridView
		//     and optionally releases the managed resources.
		//
		// Parameters:
		//   disposing:
		//     true to release both managed and unmanaged resources; false to release
		//     only unmanaged resources.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		//
		// Summary:
		//     Designer 支持所需的方法 - 不要
		//     使用代码编辑器修改此方法的内容。
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container(); 
		}
	}
}
