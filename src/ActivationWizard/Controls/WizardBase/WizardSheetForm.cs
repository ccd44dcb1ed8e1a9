using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Neurotec.ActivationWizard.Controls.WizardBase
{
	/// <summary>
	/// A wizard window: shows the pages in Pages one at a time, with Back, Next, Finish and
	/// Cancel buttons. Finish closes it with DialogResult.OK, any other close with
	/// DialogResult.Cancel; the pages leave their outcome in WizardResult.
	/// </summary>
	public class WizardSheetForm : Form
	{
		#region Fields

		private readonly List<InternalWizardPage> _pages = new List<InternalWizardPage>();
		private readonly Panel _pagePanel;
		private readonly FlowLayoutPanel _buttonPanel;
		private readonly Button _backButton;
		private readonly Button _nextButton;
		private readonly Button _finishButton;
		private readonly Button _cancelButton;
		private int _index = -1;

		#endregion

		#region Constructors

		public WizardSheetForm()
		{
			_pagePanel = new Panel { Dock = DockStyle.Fill };
			_buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(6) };
			_cancelButton = CreateButton("buttonCancel", "Cancel", CancelClick);
			_finishButton = CreateButton("buttonFinish", "Finish", FinishClick);
			_nextButton = CreateButton("buttonNext", "Next >", NextClick);
			_backButton = CreateButton("buttonBack", "< Back", BackClick);

			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			// Docking runs from the last added control to the first: buttons, line, then pages.
			Controls.Add(_pagePanel);
			Controls.Add(new Line { Dock = DockStyle.Bottom });
			Controls.Add(_buttonPanel);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The pages in the order Next and Back move through them. Fill it before the window is
		/// shown.
		/// </summary>
		public List<InternalWizardPage> Pages
		{
			get { return _pages; }
		}

		/// <summary>
		/// What the wizard produced, set by its pages.
		/// </summary>
		public object WizardResult { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Enables Back, and shows Next and Finish, as the flags say.
		/// </summary>
		public void SetWizardButtons(WizardButtons buttons)
		{
			_backButton.Enabled = (buttons & WizardButtons.Back) != 0;
			_nextButton.Visible = _nextButton.Enabled = (buttons & WizardButtons.Next) != 0;
			_finishButton.Visible = _finishButton.Enabled = (buttons & WizardButtons.Finish) != 0;
		}

		public void EnableNextButton(bool enable)
		{
			_nextButton.Enabled = enable;
		}

		public void EnableFinishButton(bool enable)
		{
			_finishButton.Enabled = enable;
		}

		#endregion

		#region Protected methods

		protected override void OnLoad(EventArgs e)
		{
			// The window is made to fit the largest page.
			var size = Size.Empty;
			foreach (var page in _pages)
			{
				size = new Size(Math.Max(size.Width, page.Width), Math.Max(size.Height, page.Height));
				page.Visible = false;
				page.Dock = DockStyle.Fill;
				_pagePanel.Controls.Add(page);
			}
			ClientSize = new Size(size.Width, size.Height + _buttonPanel.Height + 2);

			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e)
		{
			// The first page is set active once the window is on screen, because pages look at
			// the visibility of their controls.
			ShowPage(0);
			base.OnShown(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Every way of closing other than Finish (Cancel, the window's close box) asks the
			// page first.
			if (DialogResult != DialogResult.OK && _index >= 0)
			{
				var args = new CancelEventArgs();
				_pages[_index].OnQueryCancel(args);
				e.Cancel = args.Cancel;
				DialogResult = e.Cancel ? DialogResult.None : DialogResult.Cancel;
			}
			base.OnFormClosing(e);
		}

		#endregion

		#region Private methods

		private Button CreateButton(string name, string text, EventHandler click)
		{
			var button = new Button { Name = name, Text = text, Width = 85 };
			button.Click += click;
			_buttonPanel.Controls.Add(button);
			return button;
		}

		/// <summary>
		/// Shows the page NewPage names, or else the page step places away from the current one.
		/// </summary>
		private void GoTo(WizardPageEventArgs args, int step)
		{
			if (args.Cancel) return;
			ShowPage(args.NewPage == null ? _index + step : _pages.FindIndex(x => x.Name == args.NewPage));
		}

		private void ShowPage(int index)
		{
			var page = _pages[index];
			var args = new CancelEventArgs();

			page.Visible = true;
			page.OnSetActive(args);
			if (args.Cancel)
			{
				// The page refused; the current one stays.
				page.Visible = index == _index;
				return;
			}
			if (_index >= 0 && _index != index)
			{
				_pages[_index].Visible = false;
			}
			_index = index;
		}

		#endregion

		#region Event handlers

		private void BackClick(object sender, EventArgs e)
		{
			var args = new WizardPageEventArgs();
			_pages[_index].OnWizardBack(args);
			GoTo(args, -1);
		}

		private void NextClick(object sender, EventArgs e)
		{
			var args = new WizardPageEventArgs();
			_pages[_index].OnWizardNext(args);
			GoTo(args, 1);
		}

		private void FinishClick(object sender, EventArgs e)
		{
			var args = new CancelEventArgs();
			_pages[_index].OnWizardFinish(args);
			if (args.Cancel) return;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void CancelClick(object sender, EventArgs e)
		{
			Close();
		}

		#endregion
	}
}
