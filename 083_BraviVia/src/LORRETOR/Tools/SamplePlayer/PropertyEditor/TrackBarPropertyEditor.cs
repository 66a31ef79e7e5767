/*
 * A factory picks a track-bar editor only for writable Int32 properties that have exactly two
 * possible values. The editor can be built from an IProperty or from an object and a property name
 * read through PropertyHelper. Each slider change is written back through whichever source was
 * given, and the value label is updated to match.
 */
namespace BraviVia.LORRETOR.Tools.SamplePlayer.PropertyEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using BraviVia.PMC.Base;

	public interface IPropertyEditorFactory
	{
		object CreateEditor(IProperty property);
		object CreateEditor(object obj, string propertyName);
	}

	public class TrackBarPropertyEditorFactory : System.ComponentModel.Component, IPropertyEditorFactory
	{
		public object CreateEditor( IProperty property )
		{
			// The two PossibleValues entries become the slider's minimum and maximum in the editor
			// constructor.
			if( property.ValueType == typeof(Int32) &&
				property.PossibleValues.Length == 2 &&
				property.ReadOnly == false )
			{
				return new TrackBarPropertyEditor(property);
			}
			return null;
		}

		public object CreateEditor( object obj, string propertyName )
		{
			// This factory never builds an editor for the object-and-name path.
			return null;
		}
	}

	public class TrackBarPropertyEditor : System.Windows.Forms.Control
	{
		private object _object;
		private string _propertyName;
		private IProperty _property;

		private System.Windows.Forms.TrackBar tb;
		private Label l;
		private Label v;

		public TrackBarPropertyEditor( IProperty property )
		{
			_property = property;

			InitializeComponent();

			this.tb.Minimum = (int)_property.PossibleValues[0];
			this.tb.Maximum = (int)_property.PossibleValues[1];
			this.tb.TickFrequency = (int)_property.ValueStepping;
			// A Value that differs from the current one raises ValueChanged, which writes it
			// straight back to _property.
			this.tb.Value = (int)_property.Value;
			this.v.Text = this.tb.Value.ToString();
			this.Enabled = _property.Enabled;
		}

		public TrackBarPropertyEditor( object obj, string propertyName )
		{
			_object = obj;
			_propertyName = propertyName;

			InitializeComponent();

			// This path starts from the TrackBar default range, widened to hold the stored value.
			int value = (int)PropertyHelper.GetValue(obj,propertyName);
			// With the default range of 0–10, a stored value of 25 gives 0–25, and -3 gives -3–10.
			this.tb.Minimum = Math.Min(this.tb.Minimum, value);
			this.tb.Maximum = Math.Max(this.tb.Maximum, value);
			this.tb.Value = value;
			this.v.Text = this.tb.Value.ToString();
		}

		/// <summary>
		/// Reads _property or _propertyName, so both constructors must set those fields before
		/// calling this.
		/// </summary>
		private void InitializeComponent() 
		{
			string name = ( _property != null ) ? _property.Name : _propertyName;

			this.SuspendLayout();
			this.Layout += new LayoutEventHandler(this_Layout);

			this.tb = new System.Windows.Forms.TrackBar();
			this.tb.Orientation = Orientation.Horizontal;
			this.tb.Name = "property_" + name;
			this.tb.ValueChanged += new System.EventHandler(this.tb_ValueChanged);

			this.l = new Label();
			this.l.Text = name;
			this.l.TextAlign = ContentAlignment.MiddleLeft;
			this.l.Size = new Size(140,this.tb.Height);

			this.v = new Label();
			this.v.BorderStyle = BorderStyle.Fixed3D;
			this.v.Text = "";
			this.v.TextAlign = ContentAlignment.MiddleLeft;
			this.v.Size = new Size(40,this.v.Height);

			this.Size = new Size( this.Width, this.tb.Height );
			this.Controls.Add(this.l);
			this.Controls.Add(this.tb);
			this.Controls.Add(this.v);

			this.ResumeLayout(false);
		}

		private void tb_ValueChanged(object sender, System.EventArgs e)
		{
			// The write target follows the constructor that was used: _property if it was given,
			// otherwise the object and name.
			if( _property != null )
				_property.Value = this.tb.Value;
			else
				PropertyHelper.SetValue(_object, _propertyName,this.tb.Value);
			this.v.Text = this.tb.Value.ToString();
		}

		private void this_Layout(object sender, LayoutEventArgs e)
		{
			Control p = sender as Control;
			this.l.Location = new Point(0,0);
			this.tb.Location = new Point(p.Controls[0].Right,0);
			// Centres the value label vertically against the slider's height.
			this.v.Location = new Point(p.ClientSize.Width-p.Controls[2].Width,(this.tb.Height-this.v.Height)/2);

			// Fills the gap between the label (Controls[0]) and the value label (Controls[2]), so
			// it depends on the order they were added.
			this.tb.Size = new Size(p.Controls[2].Left-p.Controls[0].Right,p.Controls[1].Height);
		}
	}
}
