/*
 * Toggles a group of WPF Expanders as one unit. If all are open, it closes them. If all are
 * closed, it opens them. For a mixed group it follows the less common state, opening all when more
 * are closed than open. The list is held by reference, so items added to it later are included.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace SPO.Main
{
	public class ExpandCollapse
	{
		List<Expander> FItems;
		public ExpandCollapse(
			List<Expander> AItems
			)
		{
			FItems = AItems;
		}
		public void DoIt()
		{
			if (this.IsAllExpanded)
			{
				this.CollapseAll();
			}
			else if (this.IsAllCollapse)
			{
				this.ExpandAll();
			}
			else
			{
				ExpandCollapseCount ecc = this.GetCounts;
				if (ecc.IsNeedExpand)
				{
					this.ExpandAll();
				}
				else
				{
					this.CollapseAll();
				}
			}
		}
		bool IsAllExpanded
		{
			get
			{
				bool Result = true;
				foreach (Expander exp in FItems)
				{
					if (!exp.IsExpanded)
					{
						Result = false;
					}
				}
				return Result;
			}
		}
		bool IsAllCollapse
		{
			get
			{
				bool Result = true;
				foreach (Expander exp in FItems)
				{
					if (exp.IsExpanded)
					{
						Result = false;
					}
				}
				return Result;
			}
		}
		void ExpandAll()
		{
			ExpandCollapseAll(true);
		}
		void CollapseAll()
		{
			ExpandCollapseAll(false);
		}
		void ExpandCollapseAll(
			bool flag
			)
		{
			foreach (Expander exp in FItems)
			{
				exp.IsExpanded = flag;
			}
		}
		ExpandCollapseCount GetCounts
		{
			get
			{
				ExpandCollapseCount Result = new ExpandCollapseCount();
				foreach (Expander exp in FItems)
				{
					if (exp.IsExpanded)
					{
						++Result.ExpandCount;
					}
					else
					{
						++Result.CollapseCount;
					}
				}
				return Result;
			}
		}
	}
	public class ExpandCollapseCount
	{
		public int ExpandCount { get; set; }
		public int CollapseCount { get; set; }

		/// <summary>
		/// Ties collapse. With 2 open and 2 closed this gives false, so DoIt collapses all. With 1
		/// open and 2 closed it gives true, so all expand.
		/// </summary>
		public bool IsNeedExpand
		{
			get
			{
				return this.CollapseCount > this.ExpandCount;
			}
		}
	}
}
