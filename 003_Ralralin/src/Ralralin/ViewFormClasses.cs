using System.Windows.Forms;
using System.Drawing.Printing;
using System.Runtime.Remoting.Messaging;

using NR4B;
using DraleTix;
using Ralralin.DocClasses;
using Ralralin.Document_Forms;
using Ralralin.Time_Events;
using Ralralin.Utility_classes;
using Ralralin.Document_Forms.Markers;
using Ralralin.Application_Forms;
using Ralralin.Measure;
using Ralralin.Document_Forms.Pressures;
using Ralralin.InOut;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.DocClasses.Graph_Classes;
using Ralralin.Pref;
using Ralralin.DocClasses.Variable_Classes;
using System.Xml.Serialization;

namespace Ralralin.Document_Forms
{
	/// <summary>
	/// Pilotage de la vidéo par un clap
	/// </summary>
	public delegate void PilotVideoDlg(object source, ClapEventArg clapEventArg);
}

namespace Ralralin.Document_Forms.ViewForms
{
	/// <summary>
	/// Notification de la fin de calibration d'une vidéo
	/// </summary>
	public delegate void VideoCalibrated(object sender, VideoCalibratedEventArgs e);
}
