/*
 * A modal dialog that lists every client from the supplied elements and returns one the user
 * picks, but only clients of the Cluster type can be confirmed. A value set through SelectedClient
 * before the form loads is stored and then preselected while the list fills. The OK button is
 * enabled only while a Cluster client is selected. Confirming by button or double-click stores the
 * choice and sets DialogResult to OK, which closes a modal dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Helper.GUI;
using NORREFEN.ViciOne.Data;
using NORREFEN.ViciOne.Data.Elements;

class ClientPickerForm : Form
{
	private ViciOneElements _elements;

	public ViciOneClient SelectedClient
	{
		get { return _client; }
		set
		{
			_client = value;
			if (_listBox != null && !_listBox.IsDisposed)
			{
				// The list is empty before Form_Load, so this match only succeeds after loading;
				// earlier calls just store the value.
				ClientItem item = _listBox.Items.Cast<ClientItem>().Where( x => x.Client == _client).FirstOrDefault();
				if (item != null)
				{
					_listBox.SelectedItem = item;
				}
			}
		}
	}

	private ViciOneClient _client;

	private ListBox _listBox;
	private Button _okButton;
	private Button _cancelButton;
	private IContainer components = null;

	public ClientPickerForm( ViciOneElements elements)
	{
		_elements = elements;
		InitializeComponent();
	}

	private void Form_Load(object sender, EventArgs e)
	{
		foreach (ViciOneClient client in _elements.ElementClients)
		{
			_listBox.Items.Add(new ClientItem(client));
			if (client == _client)
			{
				_listBox.SelectedIndex = _listBox.Items.Count - 1;
			}
		}
		// Called directly because a list with nothing selected raises no SelectedIndexChanged, and
		// the OK button would otherwise stay enabled.
		ListBoxSelectedIndexChangedHandler(_listBox, new EventArgs());
	}

	private void ListBoxSelectedIndexChangedHandler(object sender, EventArgs e)
	{
		if ((_listBox.SelectedItem != null) && (((ClientItem)_listBox.SelectedItem).Client.ClientType == ClientTypes.Cluster))
		{
			_okButton.Enabled = true;
		}
		else
		{
			_okButton.Enabled = false;
		}
	}

	private void ListBoxDoubleClickHandler(object sender, MouseEventArgs e)
	{
		int index = _listBox.IndexFromPoint(e.Location);
		// IndexFromPoint gives -1 when the click lands below the last item.
		if (index == -1) return;
		if (((ClientItem)_listBox.Items[index]).Client.ClientType != ClientTypes.Cluster) return;
		OkButtonClickHandler(_okButton, new EventArgs());
	}

	private void OkButtonClickHandler(object sender, EventArgs e)
	{
		if (_listBox.SelectedItem == null)
		{
			CustomMessageBox.Show(WindowType.Ok, HeaderImage.Information, "No client was selected.");
		}
		else
		{
			// Checks the type again because this handler can also run with a non-Cluster client
			// selected.
			if (((ClientItem)_listBox.SelectedItem).Client.ClientType != ClientTypes.Cluster)
			{
				CustomMessageBox.Show(WindowType.Ok, HeaderImage.Information, "The selected client is not a valid client.");
				return;
			}
			_client = ((ClientItem)_listBox.SelectedItem).Client;
			DialogResult = DialogResult.OK;
		}
	}

	private void CancelButtonClickHandler(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		_listBox = new ListBox();
		_okButton = new Button();
		_cancelButton = new Button();
		SuspendLayout();
		// 
		// _listBox
		// 
		_listBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		_listBox.FormattingEnabled = true;
		_listBox.Location = new Point(12, 12);
		_listBox.Name = "_listBox";
		_listBox.Size = new Size(295, 147);
		_listBox.TabIndex = 0;
		_listBox.SelectedIndexChanged += new EventHandler(ListBoxSelectedIndexChangedHandler);
		_listBox.MouseDoubleClick += new MouseEventHandler(ListBoxDoubleClickHandler);
		// 
		// _okButton
		// 
		_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		_okButton.Location = new Point(151, 169);
		_okButton.Name = "_okButton";
		_okButton.Size = new Size(75, 23);
		_okButton.TabIndex = 1;
		_okButton.Text = "OK";
		_okButton.UseVisualStyleBackColor = true;
		_okButton.Click += new EventHandler(OkButtonClickHandler);
		// 
		// _cancelButton
		// 
		_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		_cancelButton.DialogResult = DialogResult.Cancel;
		_cancelButton.Location = new Point(232, 169);
		_cancelButton.Name = "_cancelButton";
		_cancelButton.Size = new Size(75, 23);
		_cancelButton.TabIndex = 1;
		_cancelButton.Text = "Cancel";
		_cancelButton.UseVisualStyleBackColor = true;
		_cancelButton.Click += new EventHandler(CancelButtonClickHandler);
		// 
		// ClientPickerForm
		// 
		AcceptButton = _okButton;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = _cancelButton;
		ClientSize = new Size(319, 204);
		Controls.Add(_listBox);
		Controls.Add(_okButton);
		Controls.Add(_cancelButton);
		FormBorderStyle = FormBorderStyle.FixedToolWindow;
		Name = "ClientPickerForm";
		StartPosition = FormStartPosition.CenterScreen;
		Text = "Select Client";
		Load += new EventHandler(Form_Load);
		ResumeLayout(false);
	}

	private class ClientItem
	{
		public ViciOneClient Client { get; set; }

		public ClientItem(ViciOneClient client)
		{
			Client = client;
		}

		public override string ToString()
		{
			// ListBox shows this text, so a Cluster client named X is listed as "Cluster (X)".
			return $"{Client.ClientType} ({Client.Name})";
		}
	}
}
