/*
 * Shows a window filled by a grid with six fixed-width columns, a 46-pixel header for two caption
 * lines, merged captions over two column groups and three sample rows. It then runs the message
 * loop until the window is closed.
 */
using System;
using System.Windows.Forms;
using Welmevel.RYControls;

namespace Example
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Form form = new Form();
			form.Text = "RYGridView";
			form.Width = 520;
			form.Height = 240;
			
			RYGridView grid = new RYGridView();
			grid.Dock = DockStyle.Fill;
			grid.AllowUserToAddRows = false;
			form.Controls.Add(grid);
			
			// The TitleHeader set below counts columns from 1: "1|Group|2" spans Sample and pH,
			// and "3|Test A|3" spans Temp, Mass and Time, leaving Result unmerged.
			string[] names = { "Sample", "pH", "Temp", "Mass", "Time", "Result" };
			int[] widths = { 80, 50, 60, 70, 90, 70 };
			for(int i=0; i<names.Length; i++)
			{
				grid.Columns.Add(names[i], names[i]);
				grid.Columns[i].Width = widths[i];
			}
			// 表头高度容纳两行：上面合并列标题，下面列名
			grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			grid.ColumnHeadersHeight = 46;
			
			// 所有列加完之后再设置合并列表头
			grid.TitleHeader = new string[] { "1|Group|2", "3|Test A|3" };
			
			grid.Rows.Add("S1", "7.1", "21", "5.2", "10:00", "OK");
			grid.Rows.Add("S2", "6.8", "22", "4.9", "10:30", "OK");
			grid.Rows.Add("S3", "7.4", "20", "5.0", "11:00", "Retest");
			
			Application.Run(form);
		}
	}
}
