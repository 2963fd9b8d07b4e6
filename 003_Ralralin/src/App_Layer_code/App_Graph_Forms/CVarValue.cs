/*
 * Shows, in a bordered panel, a name, a value and a ΔY label for each variable of a curve, plus
 * one label at the bottom for the time between the curve's two markers. RegisterCurve subscribes
 * to the curve's ObjectChange event. Each change of that curve rebuilds the labels through
 * ReBuildFields and MakeFields, then refills them with UpdateValues at the last shown time.
 * UpdateValues, UpdateDeltaValues and UpdateVarField read a variable's value at a time through
 * cTimEch and C5_VAL. Get_Curtime and Update_Delta turn the two marker times into the time
 * difference and the ΔY texts. The three label arrays run parallel to varList, so MakeFields must
 * run before any update method.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.CompilerServices;

using Ralralin.DocClasses.Graph_Classes;
using Ralralin.DocClasses.Variable_Classes;

#endregion

namespace Ralralin.Document_Forms.Graph_Forms
{
	/// <summary>
	/// Panel showing the current values and marker deltas of a curve's variables.
	/// </summary>
	
	public class CVarValue : Panel
	{
		// Curve that this panel takes its data from
		private CVarArray varList;
		/// <summary>
		/// Curve whose ObjectChange event this panel listens to; it also supplies the marker times.
		/// </summary>
		private CCurve curve;
		/// <summary>
		/// Kept so that the same delegate can be removed from ObjectChange again.
		/// </summary>
		private Handler_GraphChange graphChangeHandler;
		/// <summary>
		/// Parallel arrays: entry z of each belongs to varList[z]. MakeFields replaces all three
		/// together.
		/// </summary>
		private Label[]	nameLabels, valueLabels, deltaLabels;
		/// <summary>
		/// Used with the "f" format: two decimals for values and ΔY, one for the marker time
		/// difference.
		/// </summary>
		private NumberFormatInfo valueFormat, deltaTimeFormat;
		private Label deltaTimeLabel;
		/// <summary>
		/// Time last passed to UpdateValues. A negative time passed there, and every UpdateVarField
		/// call, reuse it. It starts at 0.0.
		/// </summary>
		private double lastTime;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CVarValue( ) : base()
		{
			valueFormat = new NumberFormatInfo();
			valueFormat.NumberDecimalDigits = 2;
			deltaTimeFormat = new NumberFormatInfo();
			deltaTimeFormat.NumberDecimalDigits = 1;
			this.BorderStyle = BorderStyle.FixedSingle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// A handler exists only if RegisterCurve ran, so only then is there a subscription to
			// remove.
			if(graphChangeHandler != null)
			{
				curve.ObjectChange -= graphChangeHandler;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RegisterCurve(CCurve theCurve)
		{
			// Unsubscribes from the previous curve first, so only one curve drives this panel.
			if(graphChangeHandler != null && curve != null)
			{
				curve.ObjectChange -= graphChangeHandler;
			}
			curve = theCurve;
			graphChangeHandler = new Handler_GraphChange(OnGraphChange);
			curve.ObjectChange += graphChangeHandler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnGraphChange(CGraph o, int d, object ob)
		{
			// Compares references, so events raised by other graphs are ignored.
			if((object)curve == (object)o)
			{
				SuspendLayout();
				ReBuildFields(curve.GetItsVarList());
				// -1.0 makes UpdateValues reuse lastTime. false skips the per-label Refresh while
				// layout is suspended.
				UpdateValues(-1.0, false);
				ResumeLayout();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReBuildFields(CVarArray aVarList)
		{
			try
			{
				// Takes all old labels off the panel before the arrays are dropped.
				this.Controls.Clear();
				// remove old fields
				if(nameLabels != null)
				{
					for(int z=(nameLabels.Length -1); z >= 0; z--)
					{
						// No need for deactivating the Controls since there exists no more reference
						nameLabels[z] = null;
						valueLabels[ z] = null;
						deltaLabels[z] = null;
					}
				}
				deltaTimeLabel = null;

				// A null list keeps the current varList, so the fields are rebuilt for the same
				// variables.
				if(aVarList == null)
				{
					MakeFields(varList);
				}
				else
				{
					MakeFields(aVarList);
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void MakeFields(CVarArray aVarList)
		{
			varList = aVarList;		
			try
			{
				SuspendLayout();
				int z;
				// Each variable gets a slot of Height/Count pixels. For example, Height 180 with 3
				// variables gives 60, so the name labels start at y 2, 62 and 122, with the value
				// and delta labels 18 and 36 pixels lower. With no variables s is the full height.
				int s = varList.Count > 0 ? this.Height/varList.Count : this.Height; // Höhe der Labels
				nameLabels = new Label[varList.Count];
				valueLabels = new Label[varList.Count];
				deltaLabels  = new Label[varList.Count];
				for(z=0; z < varList.Count; z++)
				{
					nameLabels[z] = new Label();
					nameLabels[z].Anchor = AnchorStyles.Left;
					nameLabels[z].ForeColor = varList[z].GetColor();
					nameLabels[z].Height = 16; // a line of the font is taller than 13: Mono draws none in a shorter label
					nameLabels[z].Width = this.Width-2;
					nameLabels[z].Location = new Point(2, (int)(2+z*s));
					nameLabels[z].Text = nameLabels[z].Name = varList[z].GetName();
					valueLabels[z] = new Label();
					valueLabels[z].Anchor = AnchorStyles.Left;
					valueLabels[z].ForeColor = varList[z].GetColor();
					valueLabels[z].Height = 16;
					valueLabels[z].Width = this.Width-2;
					valueLabels[z].Location = new Point(2, (int)(20+z*s));
					valueLabels[z].Name = "Value_" + varList[z].GetName();
					valueLabels[z].Text = " - ";	
					deltaLabels[z] = new Label();
					deltaLabels[z].Anchor = AnchorStyles.Left;
					deltaLabels[z].ForeColor = varList[z].GetColor();
					deltaLabels[z].Height = 16;
					deltaLabels[z].Width = this.Width-2;
					deltaLabels[z].Location = new Point(2, (int)(38+z*s));
					deltaLabels[z].Name = "Delta_" + varList[z].GetName();
					deltaLabels[z].Text = " - ";
					this.Controls.Add(nameLabels[z]);
					this.Controls.Add(valueLabels[z]);
					this.Controls.Add(deltaLabels[z]);
				}
				deltaTimeLabel  = new Label();
				deltaTimeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				deltaTimeLabel.ForeColor = Color.Black;
				deltaTimeLabel.Height = 16;
				deltaTimeLabel.Width = this.Width-2;
				// Placed 20 pixels above the bottom and anchored there, so it follows the bottom
				// edge when the panel is resized.
				deltaTimeLabel.Location = new Point(2, (int)(Height-20));
				deltaTimeLabel.Name = "delta_t";
				deltaTimeLabel.Text = " - ";	
				this.Controls.Add(deltaTimeLabel);
				ResumeLayout();
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public  void RelocateFields()
		{
			try
			{
				SuspendLayout();
				int z;
				// Same slot height as in MakeFields, recomputed from the current Height. The delta
				// time label is not moved here; its anchor handles that.
				int s = varList.Count > 0 ? this.Height/varList.Count : this.Height; // Höhe der Labels
				for(z=0; z < varList.Count; z++)
				{
					nameLabels[z].Location = new Point(2, 2+z*s);
					valueLabels[z].Location = new Point(2, 20+z*s);
					deltaLabels[z].Location = new Point(2, 38+z*s);
				}
				ResumeLayout();
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateVarField(CVariable aVariable)
		{
			if(aVariable != null)
			{
				double zeitwert;
				int index, EchNR;
				// Only variables in varList have labels; any other variable is ignored.
				if((index = varList.FindIndex(aVariable)) >= 0)
				{
					nameLabels[index].Text = aVariable.GetName();
					nameLabels[index].ForeColor = aVariable.GetColor();
					deltaLabels[index].ForeColor = aVariable.GetColor();
					valueLabels[index].ForeColor = aVariable.GetColor();
					// Reads the value at lastTime, the time last shown by UpdateValues.
					EchNR = aVariable.cTimEch(lastTime); // Aktuelle Zeit für diese Variable ist die Letzte angezeigte Zeit
					zeitwert = aVariable.C5_VAL(EchNR, true);
					// A C5_VAL result of exactly 100000.0 is shown as " - " instead of a number.
					if(zeitwert != 100000.0)
					{
						valueLabels[index].Text = zeitwert.ToString("f", this.valueFormat);
					}
					else
					{
						valueLabels[index].Text = " - ";
					}
					valueLabels[index].Refresh();
					valueLabels[index].ForeColor = aVariable.GetColor();
					bool markersSet = false;
					double marker0Time, marker1Time;
					marker0Time = marker1Time = 0.0;
					// Both markers must report a time. The && stops at the first marker that does
					// not.
					if(curve != null && curve.GetMarkerTime(0, out marker0Time) && curve.GetMarkerTime(1, out marker1Time))
					{
						markersSet = true;
					}
					Update_Delta(index, markersSet, marker0Time, marker1Time, true);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public  void UpdateValues(double time, bool Redraw)
		{
			int z;
			int count = varList.Count;
			// A negative time means show the values again at lastTime; any other time is stored as
			// the new lastTime.
			if(time < 0.0)
			{
				time = lastTime;
			}
			else
			{
				lastTime = time;
			}
			int EchNR;
			double zeitwert, marker0Time, marker1Time;
			// Also writes the delta time label. This is done once before the loop because the
			// marker times are the same for every variable.
			bool markersSet = Get_Curtime(out marker0Time, out marker1Time, Redraw);
			for(z=0; z<count; z++)
			{
				CVariable variable = varList[z];
				EchNR = variable.cTimEch(time); // Aktuelle Zeit für diese Variable ist die Letzte angezeigte Zeit
				zeitwert = variable.C5_VAL(EchNR, true);
				if(zeitwert != 100000.0)
				{
					valueLabels[z].Text = zeitwert.ToString("f", this.valueFormat);
				}
				else
				{
					valueLabels[z].Text = " - ";
				}
				if(Redraw)
				{
					valueLabels[z].Refresh();
				}
				Update_Delta(z, markersSet, marker0Time, marker1Time, Redraw);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateDeltaValues(bool Redraw)
		{
			int z;
			int count = varList.Count;
			double marker0Time, marker1Time;
			// Only the ΔY texts and the delta time label change; the value labels keep their text.
			bool markersSet = Get_Curtime(out marker0Time, out marker1Time, Redraw);
			for(z=0; z<count; z++)
			{
				Update_Delta(z, markersSet, marker0Time, marker1Time, Redraw);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool Get_Curtime(out double time0, out double time1, bool Redraw)
		{
			time0= time1 = 0.0;
			bool markersSet = false;
			if(curve != null && curve.GetMarkerTime(0, out time0) && curve.GetMarkerTime(1, out time1))
			{
				markersSet = true;
			}
			// The absolute difference makes the marker order irrelevant: t0 12.5 and t1 10.0 give
			// 2.5.
			double zeitdiff = Math.Abs(time1-time0);
			// The prefix uses Unicode subscript one and zero.
			deltaTimeLabel.Text = "t\u2081 - t\u2080: ";
			if(markersSet)
			{
				this.deltaTimeLabel.Text +=zeitdiff.ToString("f", this.deltaTimeFormat);
			}
			else
			{
				this.deltaTimeLabel.Text +=" - ";
			}

			if(Redraw)
			{
				deltaTimeLabel.Refresh();
			}
			return markersSet;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Update_Delta(int z, bool markersSet, double marker0Time, double marker1Time , bool Redraw)
		{
			if(markersSet)
			{
				double deltaY;
				// ΔY is shown only when both marker times give this variable a usable value.
				if(GetDeltaY( out deltaY, this.varList[z], marker0Time, marker1Time))
				{
					deltaLabels[z].Text = "ΔY: " + deltaY.ToString("f", this.valueFormat);
				}
				else
				{
					deltaLabels[z].Text = "ΔY: -";
				}
			}
			else
			{
				deltaLabels[z].Text = "ΔY: -";
			}
			if(Redraw)
			{
				deltaLabels[z].Refresh();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool GetDeltaY(out double deltaY, CVariable variable, double marker0Time, double marker1Time)
		{
			double value0, value1;
			// Each marker time is turned into an index by cTimEch, then C5_VAL reads the value at
			// that index.
			int EchNR = variable.cTimEch(marker0Time);
			if((value0=variable.C5_VAL( EchNR, true))!= 100000.0)
			{
				EchNR = variable.cTimEch(marker1Time);
				if((value1 = variable.C5_VAL( EchNR, true))!= 100000.0)
				{
					// Order does not matter: values 3.00 and 1.25 give 1.75 either way round.
					deltaY = Math.Abs(value1 - value0);
					return true;
				}
			}
			// Also reached when the first value is rejected; the second marker is then never read.
			deltaY = 0.0;
			return false;
		}
	}
}
