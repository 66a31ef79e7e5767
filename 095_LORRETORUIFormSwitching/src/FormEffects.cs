using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using LORRETOR.UI.Forms;

// using Spezi.PlaneFlipper; (no such namespace)

using BraviVia.PMC.PMCSettingsManager;
using BraviVia.QUASL;

namespace LORRETOR.UI.FormSwitching
{
	// FormEffects
	#region FormEffects

	/// <summary>
	/// 3D form switching effects.
	/// </summary>
	public class FormEffects
	{
		#region Constants
		/// <summary>
		/// Extension of an effect definition file.
		/// </summary>
		private const string EFFECT_SCRIPT_EXTENSION = "s3d";

		/// <summary>
		/// Index of the first plane (source).
		/// </summary>
		private const int FIRST_EFFECT_PLANE = 0;

		/// <summary>
		/// Index of the second plane (target).
		/// </summary>
		private const int SECOND_EFFECT_PLANE = 1;
		#endregion

		#region Attributes
		/// <summary>
		/// Path to 3D effects script files.
		/// </summary>
		private string effectScriptsPath;

		/// <summary>
		/// Duration of the effect.
		/// </summary>
		private double effectsSpeed;

		/// <summary>
		/// True if 3D effects are enabled.
		/// </summary>
		private bool areEffectsEnabled;

		/// <summary>
		/// Effect control.
		/// </summary>
		private IPlaneFlipperControl effects3DControl = null;
		#endregion

		#region Variables
		/// <summary>
		/// Is the 3d switching engine ready.
		/// </summary>
		private bool isInitialized = false;
		#endregion

		#region PInvoke Methods
		/// <summary>
		/// Destroys a bitmap.
		/// </summary>
		/// <param name="hObject">Handle to the bitmap.</param>
		/// <returns>True on success.</returns>
		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);
		#endregion

		#region Construction and Initialization
		/// <summary>
		/// Constructor.
		/// </summary>
		public FormEffects()
		{
			GetEffectsSettings();

			// The field is null on every new instance, so this check never returns early in the
			// constructor.
			if (effects3DControl != null)
				return;

			try
			{
				effects3DControl = new CPlaneFlipperControlClass();
			}
			catch (Exception e)
			{
				// If creation fails, effects3DControl stays null and Initialize returns false from
				// then on.
				PTrace.DERR(String.Format("Cannot instantiate 3D server. Exception: {0}", e));
			}			
		}

		/// <summary>
		/// Init the 3D switching engine.
		/// </summary>
		/// <param name="aWindowHandle">Handle to the parent window.</param>
		/// <returns>True on success.</returns>
		public bool Initialize(long aWindowHandle)
		{
			// When effects are disabled in settings, Perform3DEffects does nothing and the control
			// is never initialized.
			if (!areEffectsEnabled)
				return false;
			
			// Initialization happens only once. A failed attempt leaves isInitialized false, so
			// every later call retries it.
			if (isInitialized == true)
				return true;

			if (effects3DControl == null)
				return false;
		
			try
			{
				// Limits the rendering surface to 640 * 480 = 307200 pixels.
				effects3DControl.SetMaxPixels(640 * 480);
				// The same handle is passed for both window arguments of the control.
				effects3DControl.Initialize(aWindowHandle, aWindowHandle);

				isInitialized = true;
			}
			catch (Exception e)
			{
				PTrace.DERR(String.Format("Cannot initialize the 3D effects control. Exception: {0}", e));
			}

			return isInitialized;
		}
		#endregion

		#region Form Switching Effects
		/// <summary>
		/// Performs the defined 3D form switching effect.
		/// </summary>
		/// <param name="aWindowHandle">Handle to the root panel window.</param>
		/// <param name="currentPanel">Current panel (plane 1).</param>
		/// <param name="nextPanel">Target panel (plane 2).</param>
		/// <param name="aTransition">Transition effect to perform.</param>
		public void Perform3DEffects(long aWindowHandle, Elreno.Spezi.Controls.GalrozaPanel currentPanel, Elreno.Spezi.Controls.GalrozaPanel nextPanel, TransitionEffect aTransition)
		{
			if (Initialize(aWindowHandle) == false)
				return;

			Bitmap bmp = null;
			IntPtr	hBitmap = IntPtr.Zero;

			// The bitmap is created before the try block, so an exception here (for example a zero
			// width or height) escapes this method uncaught.
			bmp = new Bitmap(nextPanel.Width, nextPanel.Height, PixelFormat.Format32bppPArgb);

			try
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					// Render the back panel. Otherwise the graphics point will be negative which will produce visibly erroneous results.
					nextPanel.DrawPanel(g);				
				}

				// Bitmap Handle
				hBitmap = bmp.GetHbitmap();

				// Layout is suspended only while the script runs. If RunScript throws,
				// ResumeLayout is skipped, but RunScript catches its own exceptions.
				currentPanel.SuspendLayout();
				nextPanel.SuspendLayout();
		
				// Run the animation from a script.
				RunScript(aWindowHandle, currentPanel, (long) hBitmap, aTransition);

				currentPanel.ResumeLayout();
				nextPanel.ResumeLayout();
			}
			catch (Exception e)
			{
				PTrace.DERR(String.Format("Cannot render panel to prepare 3D transformation. Exception: {0}", e));											
			}
			finally
			{
				// Free the allocated memory.
				DeleteObject(hBitmap);
				bmp.Dispose();			
			}
		}

		/// <summary>
		/// Performs the effect defined by script.
		/// </summary>
		/// <param name="aWindowHandle">Handle to the root panel window.</param>
		/// <param name="aSourcePanel">The panel to get graphical representation from.</param>
		/// <param name="aTargetHandle">HBITMAP handle the target panel.</param>
		/// <param name="aTransition">Transition effect to perform.</param>
		private void RunScript(long aWindowHandle, Elreno.Spezi.Controls.GalrozaPanel aSourcePanel, long aTargetHandle, TransitionEffect aTransition)
		{
			// Script path is "<EffectsPath>\<Script>.s3d". A null EffectsPath setting yields a
			// path starting with a backslash.
			string	lScript = String.Format("{0}\\{1}.{2}", effectScriptsPath, aTransition.Script, EFFECT_SCRIPT_EXTENSION);
			
			if (!File.Exists(lScript))
			{
				PTrace.DERR(String.Format("The 3D effect script file '{0}' doesn't exists.", lScript));
				return;
			}

			try
			{
				effects3DControl.MoveWindow (aWindowHandle);																	
				// Plane 0 gets the live window handle of the source panel, while plane 1 gets an
				// HBITMAP snapshot of the target panel.
				effects3DControl.SetPlaneBitmapH(FIRST_EFFECT_PLANE, aSourcePanel.Handle.ToInt64());
				effects3DControl.SetPlaneBitmapH(SECOND_EFFECT_PLANE, aTargetHandle);
			
				double[]	lParams = PrepareParameters(aTransition.OriginID, aSourcePanel, aTransition.StaticList);
			
				// The AnimateScript overload is used when there is no origin control and there are
				// no usable static values.
				if (lParams.Length == 0)
					effects3DControl.AnimateScript(effectsSpeed, lScript);
				else
					effects3DControl.AnimateScriptParams(effectsSpeed, lScript, ref lParams[0], lParams.Length);				
			}
			catch (Exception e)
			{
				PTrace.DERR(String.Format("Cannot perform the 3D effects. Exception: {0}", e));											
			}
		}

		/// <summary>
		/// Prepare additional parameters for the effect script.
		/// </summary>
		/// <param name="anOriginID">ID of the control that triggered the switch.</param>
		/// <param name="aSourcePanel">The source (current) panel.</param>
		/// <param name="aStaticList">List of predefined parameters.</param>
		/// <returns>An array of parameters.</returns>
		private double[] PrepareParameters(String anOriginID, Elreno.Spezi.Controls.GalrozaPanel aSourcePanel, string aStaticList)
		{			
			ArrayList	lParameterList = new ArrayList();
			
			PrepareOriginParameters(lParameterList, anOriginID, aSourcePanel);
			PrepareStaticParameters(lParameterList, aStaticList);

			return (double[]) lParameterList.ToArray(typeof(double));
		}

		/// <summary>
		/// Prepares parameters necessary to perform transition starting from a specific control.
		/// </summary>
		/// <param name="aParameterList">Doubly subscripted array of prepared parameters.</param>
		/// <param name="anOriginID">ID of the control that triggered the transition. Can also be null.</param>
		/// <param name="aSourcePanel">Panel the control belongs to.</param>
		private void PrepareOriginParameters(ArrayList aParameterList, String anOriginID, Elreno.Spezi.Controls.GalrozaPanel aSourcePanel)
		{
			GalrozaControlBase lOriginControl = null;

			if (anOriginID != null)
				lOriginControl = FindControlByID(aSourcePanel, anOriginID);

			if (lOriginControl == null)
				return;
			
			// The location and size of the new emerging control.
			Rectangle	lNewPanelItemRect = new Rectangle(lOriginControl.Location, lOriginControl.Size);
			
			// The height of the new panel as a percentage of the window/panel height.
			double	lNewControlHeightPercentage = (double) lNewPanelItemRect.Height / (double) aSourcePanel.Height;
			
			// The width of the new panel as a percentage of the window/panel width.
			double	lNewControlWidthPercentage = (double) lNewPanelItemRect.Width / (double) aSourcePanel.Width;

			// The origin of the new panel as a percentage of the window/panel width.
			double	lNewControlLeftPercentage = -0.5 + lNewControlWidthPercentage / 2 + (double) lNewPanelItemRect.Left / (double) aSourcePanel.Width;
			
			// The origin of the new panel as a percentage of the window/panel height.
			double	lNewControlTopPercentage = 0.5 - lNewControlHeightPercentage / 2 - (double) lNewPanelItemRect.Top / (double) aSourcePanel.Height;

			// Parameter order is fixed: left, top, width, height. Origin values always come before
			// any static values, so scripts can rely on the first four slots only when an origin
			// control was found.
			aParameterList.Add(lNewControlLeftPercentage);
			aParameterList.Add(lNewControlTopPercentage);
			aParameterList.Add(lNewControlWidthPercentage);
			aParameterList.Add(lNewControlHeightPercentage);
		}

		/// <summary>
		/// Prepare user defined parameters for the the 3D effect script.
		/// </summary>
		/// <param name="aParameterList">Doubly subscripted array of prepared parameters.</param>
		/// <param name="aStaticList">User defined parameters.</param>
		private void PrepareStaticParameters(ArrayList aParameterList, String aStaticList)
		{
			if (aStaticList == null)
				return;

			String[]	lItemList;
			String	lSeparator = ",";
			Double	lConvertedItem;
		
			// Since the list is a simple string we create string array of separate items; items are separated by a com (,).
			lItemList = aStaticList.Split(lSeparator.ToCharArray());
		
			foreach (string ss in lItemList)
			{
				try
				{
					lConvertedItem = Convert.ToDouble(ss);
					aParameterList.Add(lConvertedItem);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Finds the control in the panel by its control ID.
		/// </summary>
		/// <param name="aPanel">Panel to search.</param>
		/// <param name="aControlID">Identification string of a control.</param>
		/// <returns>The control with the matching ID or null if not found.</returns>
		private GalrozaControlBase FindControlByID(Elreno.Spezi.Controls.GalrozaPanel aPanel, String aControlID)
		{
			if (aControlID == null)
				return null;

			GalrozaControlBase	lMatch = null;
			GalrozaControlBase	lCurrentControl;

			// Only the direct children of the panel are searched, and the first match wins.
			foreach (Control lControl in aPanel.Controls)
			{
				lCurrentControl = lControl as GalrozaControlBase;

				if ((lCurrentControl != null) && (aControlID == lCurrentControl.ControlID))
				{
					lMatch = lCurrentControl;
					break;
				}
			}

			return lMatch;
		}
		#endregion

		#region Clean up
		/// <summary>
		/// Dispose of the object.
		/// </summary>
		public void Dispose()
		{
			// Shutdown is called only if Initialize succeeded. The instance is not marked
			// uninitialized afterwards.
			if (isInitialized == false)
				return;
		
			try
			{						
				effects3DControl.Shutdown();
			}
			catch (Exception e)
			{
				PTrace.DERR(String.Format("Cannot shut down the 3D effects control. Exception: {0}", e));				
			}
		}
		#endregion

		#region Settings
		/// <summary>
		/// Gets the 3d effect settings.
		/// </summary>
		private void GetEffectsSettings()
		{
			PmcSettingsManager lSettingsManager = PmcSettingsManager.GetInstance();

			effectScriptsPath = lSettingsManager.GetProperty("3D.EffectsPath");
			// Speed defaults to 7 and effects are off unless the setting enables them.
			effectsSpeed = lSettingsManager.GetPropertyAsDouble("3D.EffectSpeed", 7);
			areEffectsEnabled = lSettingsManager.GetPropertyAsBool("3D.EffectsEnabled", false);
		}
		#endregion
	}
	#endregion
}
