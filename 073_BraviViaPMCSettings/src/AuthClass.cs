/*
 * Reports whether the current Windows user is in the built-in Administrators role, by having the
 * thread principal built from the Windows identity and asking it.
 */
using System;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings
{
	public class AuthClass
	{
        public static bool AuthCheck()
   		{
            System.AppDomain appDomain = System.AppDomain.CurrentDomain;

            // This must run before Thread.CurrentPrincipal is read, so that the cast below gets a
            // WindowsPrincipal.
            appDomain.SetPrincipalPolicy(
                PrincipalPolicy.WindowsPrincipal);

            WindowsPrincipal myPrincipal = (WindowsPrincipal)Thread.CurrentPrincipal;

            WindowsIdentity i = (WindowsIdentity)myPrincipal.Identity;

            return myPrincipal.IsInRole(
                WindowsBuiltInRole.Administrator);

		}
	}
}
