/*
 * Defines the contract between a wizard host and its pages: the host exposes its current page,
 * content area and navigation buttons. Each page names its neighbouring pages, says whether Next
 * is enabled, and receives leave and enter calls tagged with the navigation reason.
 */
using System;

using System.Windows.Forms;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings {
  public enum WizardPageNavigateReason {
    None = 0,
    NavigateNext,
    NavigatePrev,
    Close
  }

  public interface IWizard {
    IWizardPage CurrentPage { get; set; }

    Control ContentArea { get; }
    Control NextButton { get; }
    Control PrevButton { get; }
    Control CloseButton { get; }
  }

  public interface IWizardPage {
    string HelpText { get; }
    IWizardPage PreviousPage { get; }
    IWizardPage NextPage { get; }
    IWizardPage ClosePage { get; }
    bool EnableNext { get; }

    void LeavePage(IWizard wizard, WizardPageNavigateReason reason);
    IWizardPage EnterPage(IWizard wizard, WizardPageNavigateReason reason);

    event EventHandler PageStateChanged;
  }

}
