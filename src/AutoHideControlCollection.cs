/*
 * Freezes the owner's child controls once the owner is created. Clear, Add, AddRange, Remove and
 * RemoveByKey reach the base collection only while Owner.Created is false, and do nothing
 * afterwards.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
	class AutoHideControlCollection : Control.ControlCollection
	{
		public AutoHideControlCollection(Control owner)
			: base(owner)
		{
		}

		public override void Clear()
		{
			if (!this.Owner.Created)
			{
				base.Clear();
			}
		}

		public override void Add(Control value)
		{
			if (!this.Owner.Created)
			{
				base.Add(value);
			}
		}

		public override void AddRange(Control[] controls)
		{
			if (!this.Owner.Created)
			{
				base.AddRange(controls);
			}
		}

		public override void Remove(Control value)
		{
			if (!this.Owner.Created)
			{
				base.Remove(value);
			}
		}

		public override void RemoveByKey(string key)
		{
			if (!this.Owner.Created)
			{
				base.RemoveByKey(key);
			}
		}
	}
}
