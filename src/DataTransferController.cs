/*
 * Drives the data-transfer screen, keeping one panel or message box under its own GameObject and
 * swapping it as the player exports, imports or resets a save. Export and import hand a result
 * handler to CloudController, and that handler picks the next panel or box. Message boxes call
 * back through DataTransferMsgBox.BtnDelegate, which is why the Show and Return methods take a
 * bool they ignore. BaseSetting.IsDataTransfer records that an export was uploaded and is cleared
 * on the way home.
 */
using UnityEngine;
using System.Collections;

public class DataTransferController : MonoBehaviour
{

    private CloudController cloudController;
    private GameObject displayObj;

    /// <summary>
    /// Static, so it survives scene loads within one run of the app and marks whether this scene
    /// was already opened.
    /// </summary>
    public static bool isFirst;

    void Start()
    {
        this.cloudController = this.gameObject.GetComponent<CloudController>();
        // With no pending export, the first entry in a run goes straight to TopMenu and later
        // entries show the main panel; with a pending export, the export-result panel shows
        // instead.
        if (!BaseSetting.IsDataTransfer)
        {
            if (!isFirst)
            {
                isFirst = true;
                Application.LoadLevel("TopMenu");
            }
            else
            {
                CreatePanel("DataTransfre_Main");
            }
        }
        else
        {
            isFirst = true;
            CreatePanel("DataTransfre_Export3");
        }
    }


    public void CreatePanel(string prefabName)
    {
        // Destroying the previous display first keeps at most one panel or box alive; both InfoBox
        // overloads follow the same rule.
        if (this.displayObj != null)
        {
            Destroy(this.displayObj);
        }
        this.displayObj = Instantiate(Resources.Load("DataTransfer/" + prefabName)) as GameObject;
        this.displayObj.transform.SetParent(this.gameObject.transform, false);
    }

    /// <summary>
    /// Button type 1 (OK only) is the default here because a callback is given; the overload
    /// without one defaults to 0, a box with no buttons, used for progress messages.
    /// </summary>
    public void InfoBox(string msg, DataTransferMsgBox.BtnDelegate btnDelgate, int btnType = 1)
    {
        if (this.displayObj != null)
        {
            Destroy(this.displayObj);
        }
        this.displayObj = Instantiate(Resources.Load("DataTransfer/DataTransfre_SelectBox")) as GameObject;
        this.displayObj.transform.SetParent(this.gameObject.transform, false);
        this.displayObj.GetComponent<DataTransferMsgBox>().SetText(msg);
        this.displayObj.GetComponent<DataTransferMsgBox>().SetBtnType(btnType);
        this.displayObj.GetComponent<DataTransferMsgBox>().onBtnDelegate = btnDelgate;
    }

    public void InfoBox(string msg, int btnType = 0)
    {
        if (this.displayObj != null)
        {
            Destroy(this.displayObj);
        }
        this.displayObj = Instantiate(Resources.Load("DataTransfer/DataTransfre_SelectBox")) as GameObject;
        this.displayObj.transform.SetParent(this.gameObject.transform, false);
        this.displayObj.GetComponent<DataTransferMsgBox>().SetText(msg);
        this.displayObj.GetComponent<DataTransferMsgBox>().SetBtnType(btnType);

    }

    public void CloudSaving()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.InfoBox(Localization.Get("dt_info_notconnect"), this.ShowExport1);
            return;
        }

        // Shows a button-less progress box that ResultSaving later replaces.
        this.InfoBox(Localization.Get("dt_info_saving"));
        this.cloudController.onGetDataDelegate = this.ResultSaving;
        this.cloudController.SaveCloudData();
    }

    public void ShowExport1(bool isSelectBtn = true)
    {
        this.CreatePanel("DataTransfre_Export1");
    }

    public void ShowExport3(bool isSelectBtn = true)
    {
        this.CreatePanel("DataTransfre_Export3");
    }

    public void ShowImport(bool isSelectBtn = true)
    {
        this.CreatePanel("DataTransfre_Import");
    }

    public void ReturnHome(bool isSelectBtn = true)
    {
        BaseSetting.IsDataTransfer = false;
        BaseSetting.PrefsSave();
        Application.LoadLevel("TopMenu");
    }



    /// <summary>
    /// On success the flag is saved, so reopening this scene starts at the export-result panel
    /// until ReturnHome clears it.
    /// </summary>
    public void ResultSaving(bool b)
    {
        Debug.Log("ResultSaving " + b.ToString());
        if (b)
        {
            CreatePanel("DataTransfre_Export2");
            BaseSetting.IsDataTransfer = true;
            BaseSetting.PrefsSave();
        }
        else
        {
            this.InfoBox(Localization.Get("dt_info_notsaving"), this.ShowExport1);
        }
    }

    public void ResultLoading(bool b)
    {
        if (b)
        {
            this.InfoBox(Localization.Get("dt_info_loadcomp"), this.ReturnHome);
        }
        else
        {
            this.InfoBox(Localization.Get("dt_info_notload"), this.ShowExport3);
        }
    }

    public void ResultInputIDLoading(bool b)
    {
        if (b)
        {
            this.InfoBox(Localization.Get("dt_info_loadcomp"), this.ReturnHome);
        }
        else
        {
            this.InfoBox(Localization.Get("dt_info_notload"),this.ShowImport);
        }
    }

    /// <summary>
    /// Restores from the ID this device saved last; a failure returns to the export-result panel,
    /// while CloudLoading(string) for a typed ID returns to the import panel.
    /// </summary>
    public void CloudLoading()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.InfoBox(Localization.Get("dt_info_notconnect"), this.ShowExport3);
            return;
        }
        this.cloudController.onGetDataDelegate = this.ResultLoading;
        this.cloudController.LoadCloudData(PlayerPrefs.GetString("UID"));
    }

    public void CloudLoading(string id)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.InfoBox(Localization.Get("dt_info_notconnect"), this.ShowImport);
            return;
        }
        this.cloudController.onGetDataDelegate = this.ResultInputIDLoading;
        this.cloudController.LoadCloudData(id);

    }

    /// <summary>
    /// Resetting needs two confirmations, each a True/False box; choosing False at either one goes
    /// back to the export-result panel.
    /// </summary>
    public void ShowInit()
    {
        this.InfoBox(Localization.Get("dt_init_msg1"), this.InitReconfirmation, 2);
    }

    public void InitReconfirmation(bool isSelectBtn = true)
    {
        if (isSelectBtn)
        {
            this.InfoBox(Localization.Get("dt_init_msg2"), this.InitData, 2);
        }
        else
        {
            this.ShowExport3();
        }
    }

    public void InitData(bool isSelectBtn = true)
    {
        if (isSelectBtn)
        {
            this.InfoBox(Localization.Get("dt_init_save"));
            StartCoroutine(this.InitSaveData());
        }
        else
        {
            this.ShowExport3();
        }
    }

    IEnumerator InitSaveData()
    {
        PlayerPrefs.DeleteAll();
        BaseSetting.PrefsSave();
        NativeToolkit.ClearLocalNotification(1);
        // The reset box has no buttons during the wait, so the player stays on it until the final
        // box appears, whose callback quits the app.
        yield return new WaitForSeconds(5.0f);

        this.InfoBox(Localization.Get("dt_init_saving"), this.QuitApplication);
    }

    public void QuitApplication(bool isSelectBtn = true)
    {
        Application.Quit();
    }
}
