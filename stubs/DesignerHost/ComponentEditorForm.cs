// Stand-in for System.Windows.Forms.Design.ComponentEditorForm, the window in which the framework
// shows a component editor's pages (the property builder): Mono leaves it unimplemented (ShowForm
// throws). It hosts the pages as that form does: one tab and page site each, the page loaded when
// first shown, OK and Apply applying the pages that have changes.
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DesignerHost
{
	internal class ComponentEditorForm : Form
	{
		private readonly ComponentEditorPage[] pages;
		private readonly PageSite[] sites;
		private readonly TabControl tabs = new TabControl();
		private readonly Button applyButton = new Button();
		private int current = -1;

		public ComponentEditorForm(object component, Type[] pageTypes)
		{
			this.Text = "Property Builder";
			this.ClientSize = new System.Drawing.Size(520, 560);
			this.tabs.SetBounds(8, 8, 504, 512);
			this.Controls.Add(this.tabs);
			this.pages = new ComponentEditorPage[pageTypes.Length];
			this.sites = new PageSite[pageTypes.Length];
			for (int i = 0; i < pageTypes.Length; i++)
			{
				TabPage tab = new TabPage();
				this.tabs.TabPages.Add(tab);
				this.sites[i] = new PageSite(tab, this.applyButton);
				this.pages[i] = (ComponentEditorPage)Activator.CreateInstance(pageTypes[i]);
				this.pages[i].SetSite(this.sites[i]);
				this.pages[i].SetComponent((System.ComponentModel.IComponent)component);
				this.pages[i].Visible = false;
				tab.Text = this.pages[i].Title;
			}
			this.AddButton("OK", 272, delegate { this.ApplyChanges(); this.DialogResult = DialogResult.OK; });
			this.AddButton("Cancel", 352, delegate { this.DialogResult = DialogResult.Cancel; });
			this.AddButton("Help", 192, delegate { if (this.pages[this.current].SupportsHelp()) this.pages[this.current].ShowHelp(); });
			this.applyButton.Text = "Apply";
			this.applyButton.Enabled = false;
			this.applyButton.SetBounds(432, 528, 75, 23);
			this.applyButton.Click += delegate { this.ApplyChanges(); };
			this.Controls.Add(this.applyButton);
			this.tabs.SelectedIndexChanged += delegate { this.ActivatePage(this.tabs.SelectedIndex); };
		}

		private void AddButton(string text, int x, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(x, 528, 75, 23);
			button.Click += click;
			this.Controls.Add(button);
		}

		public string PageTitle(int page)
		{
			return this.pages[page].Title;
		}

		public DialogResult ShowForm(int page)
		{
			this.tabs.SelectedIndex = page;
			this.ActivatePage(page);
			return this.ShowDialog();
		}

		private void ActivatePage(int page)
		{
			if (page == this.current)
				return;
			if (this.current >= 0)
				this.pages[this.current].Deactivate();
			this.current = page;
			try
			{
				this.pages[page].Activate();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "The page " + this.pages[page].Title + " could not be loaded: " + ex.Message, this.Text);
			}
		}

		private void ApplyChanges()
		{
			for (int i = 0; i < this.pages.Length; i++)
			{
				if (!this.sites[i].Dirty)
					continue;
				this.pages[i].ApplyChanges();
				this.sites[i].Dirty = false;
			}
			this.applyButton.Enabled = false;
		}

		/// <summary>
		/// The place of a page in the form: its tab, and whether it has changes to apply.
		/// </summary>
		private class PageSite : IComponentEditorPageSite
		{
			private readonly Control tab;
			private readonly Button applyButton;
			public bool Dirty;

			public PageSite(Control tab, Button applyButton)
			{
				this.tab = tab;
				this.applyButton = applyButton;
			}

			public Control GetControl()
			{
				return this.tab;
			}

			public void SetDirty()
			{
				this.Dirty = true;
				this.applyButton.Enabled = true;
			}
		}
	}
}
