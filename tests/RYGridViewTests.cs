/*
 * Checks how the grid keeps merged-header state in topRow, which holds one cell per column.
 * Setting TitleHeader fills those cells from "start|caption|span" entries. Adding a column
 * rebuilds topRow empty. Tests run one at a time because of the assembly attribute.
 */
using System.Linq;
using Welmevel.RYControls;
using Xunit;

// Windows Forms under Mono is not safe for controls used from several threads at once
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welmevel.RYControls.Tests
{
	public class RYGridViewTests
	{
		static RYGridView NewGrid(int columns)
		{
			RYGridView grid = new RYGridView();
			for(int i=0; i<columns; i++)
			{
				grid.Columns.Add("c"+i, "C"+i);
			}
			return grid;
		}
		
		[Fact]
		public void AddingAColumnRebuildsTopRowAndDiscardsTitleHeader()
		{
			using(RYGridView grid = NewGrid(3))
			{
				grid.TitleHeader = new string[] { "1|Group|3" };
				grid.Columns.Add("c3", "C3");
				
				// The rebuilt row grows to the new column count and drops the earlier spans.
				Assert.Equal(4, grid.topRow.Cells.Length);
				Assert.All(grid.topRow.Cells, c => Assert.True(c.Text == null && c.ColSpan == 0 && !c.isColSpan && !c.isMiddle));
			}
		}
		
		[Fact]
		public void TitleHeaderEntriesAreParsedIntoTopRow()
		{
			using(RYGridView grid = NewGrid(6))
			{
				// 再次设置时替换先前的合并信息
				grid.TitleHeader = new string[] { "1|Old|6" };
				grid.TitleHeader = new string[] { "1|Group|2", "3|Test A|3" };
				
				// 每格：标题|ColSpan|isColSpan|isMiddle
				string[] cells = grid.topRow.Cells.Select(c => c.Text + "|" + c.ColSpan + "|" + c.isColSpan + "|" + c.isMiddle).ToArray();
				// The first cell of a span holds its width, later cells hold 0, and the centre
				// cell of the three-column span is flagged as middle.
				Assert.Equal(new string[] {
					"Group|2|True|False", "Group|0|True|False",
					"Test A|3|True|False", "Test A|0|True|True", "Test A|0|True|False",
					"|0|False|False" }, cells);
				// RelateIndex points back to the span's first column.
				Assert.Equal(0, grid.topRow.Cells[1].RelateIndex);
				Assert.Equal(2, grid.topRow.Cells[4].RelateIndex);
			}
		}
	}
}
