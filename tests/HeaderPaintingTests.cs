/*
 * Checks merged-caption painting by rendering a six-column grid with no rows into a bitmap and
 * testing pixels against each column header's rectangle. Captions are found as strongly red
 * pixels. Borders are found by exact match with the grid colour, which is set to pure blue.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Welmevel.RYControls;
using Xunit;

namespace Welmevel.RYControls.Tests
{
	public class HeaderPaintingTests
	{
		// 按调用者的用法建表：先加列，再设表头高度与 TitleHeader，然后画到位图；headers 为各列表头格的位置
		static Bitmap Draw(string[] titleHeader, out Rectangle[] headers)
		{
			string[] names = { "Sample", "pH", "Temp", "Mass", "Time", "Result" };
			int[] widths = { 80, 50, 60, 70, 90, 70 };
			using(RYGridView grid = new RYGridView())
			{
				grid.Size = new Size(560, 150);
				grid.AllowUserToAddRows = false;
				grid.GridColor = Color.Blue;
				for(int i=0; i<names.Length; i++)
				{
					grid.Columns.Add(names[i], names[i]);
					grid.Columns[i].Width = widths[i];
				}
				grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				grid.ColumnHeadersHeight = 46;
				grid.TitleHeader = titleHeader;
				
				Bitmap bmp = new Bitmap(grid.Width, grid.Height);
				grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, grid.Size));
				headers = Enumerable.Range(0, names.Length).Select(i => grid.GetCellDisplayRectangle(i, -1, false)).ToArray();
				return bmp;
			}
		}
		
		/// <summary>
		/// Accepts only strongly red pixels, e.g. (220,20,60) passes, while black text and the blue
		/// grid lines fail.
		/// </summary>
		static bool IsCrimson(Color c)
		{
			return c.R > 150 && c.R - c.G > 80 && c.R - c.B > 60;
		}
		
		static bool IsGridLine(Bitmap bmp, int x, int y)
		{
			return bmp.GetPixel(x, y).ToArgb() == Color.Blue.ToArgb();
		}
		
		[Fact]
		public void CaptionsAreCentredOverTheirSpansAndSpannedBordersStandInTheLowerHalf()
		{
			Rectangle[] h;
			Bitmap bmp = Draw(new string[] { "1|Group|2", "3|Test A|3" }, out h);
			// With a 46-pixel header, middle is top+23, splitting the caption half from the
			// column-name half.
			int top = h[0].Y, middle = h[0].Y + h[0].Height / 2, bottom = h[0].Bottom;
			
			// 合并列标题画在表头上半部，居中于整个合并范围
			foreach(int[] span in new int[][] { new int[] { 0, 1 }, new int[] { 2, 4 } })
			{
				int left = h[span[0]].Left, right = h[span[1]].Right;
				// Collects the x positions inside the span that have a red pixel from top to
				// middle-2; the centre of the outermost ones must lie within 3 pixels of the
				// span's centre.
				int[] xs = Enumerable.Range(left, right - left)
					.Where(x => Enumerable.Range(top, middle - 1 - top).Any(y => IsCrimson(bmp.GetPixel(x, y)))).ToArray();
				Assert.NotEmpty(xs);
				Assert.InRange((xs.Min() + xs.Max()) / 2.0, (left + right) / 2.0 - 3, (left + right) / 2.0 + 3);
			}
			
			// 合并范围内除最后一列外的右边线只画在表头下半部
			foreach(int col in new int[] { 0, 2, 3 })
			{
				// Right-1 is the last pixel column inside the header cell, where its right border
				// is drawn.
				int x = h[col].Right - 1;
				Assert.All(Enumerable.Range(top + 1, middle - 2 - top), y => Assert.False(IsGridLine(bmp, x, y)));
				Assert.All(Enumerable.Range(middle + 1, bottom - 2 - middle), y => Assert.True(IsGridLine(bmp, x, y)));
				// No rows are added, so nothing below the header may be in the grid colour at this
				// x.
				Assert.All(Enumerable.Range(bottom + 1, bmp.Height - 3 - bottom), y => Assert.False(IsGridLine(bmp, x, y)));
			}
		}
		
		[Fact]
		public void AColumnHeaderWithoutTextIsPainted()
		{
			using(RYGridView grid = new RYGridView())
			using(Bitmap bmp = new Bitmap(300, 100))
			{
				grid.Size = bmp.Size;
				grid.Columns.Add("c0", "C0");
				// A null header text combined with a span covering the column must paint without
				// throwing.
				grid.Columns.Add("c1", null);
				grid.TitleHeader = new string[] { "1|Group|2" };
				
				Assert.Null(Record.Exception(() => grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size))));
			}
		}
		
		[Fact]
		public void EmptyTitleHeaderLeavesTheHeaderToTheGrid()
		{
			Rectangle[] h;
			Bitmap bmp = Draw(new string[0], out h);
			
			// No red pixel may appear anywhere across the header's height when no spans are given.
			Assert.DoesNotContain(Enumerable.Range(0, bmp.Width), x => Enumerable.Range(h[0].Top, h[0].Height).Any(y => IsCrimson(bmp.GetPixel(x, y))));
		}
	}
}
