/*
 * Button handlers for the data-transfer panels; each forwards to the DataTransferController found
 * among its parents, which every panel has because CreatePanel parents it under the controller.
 */
using UnityEngine;

public class DataTransferMainMenu : MonoBehaviour
{

    DataTransferController dataTransferController;
    public UIInput inputIdForm;

    // Use this for initialization
    void Start()
    {
        this.dataTransferController = this.gameObject.GetComponentInParent<DataTransferController>();
    }

    //---------------------------
    // セーブデータIDの入力をした時に送信
    //---------------------------
    public void SendID()
    {
        // Passes the typed ID as it stands; an empty or wrong ID yields the load-failure box.
        this.dataTransferController.CloudLoading(inputIdForm.value);
    }


    /// <summary>
    /// Leaves for TopMenu without clearing BaseSetting.IsDataTransfer, unlike the controller's
    /// ReturnHome.
    /// </summary>
    public void Cancel()
    {
        Application.LoadLevel("TopMenu");
    }

    public void ShowCreateID()
    {
        this.dataTransferController.CreatePanel("DataTransfre_Export1");
    }

    public void ShowInputID()
    {
        this.dataTransferController.CreatePanel("DataTransfre_Import");
    }

    public void  ShowMainPanel()
    {
        this.dataTransferController.CreatePanel("DataTransfre_Main");
    }

    public void CreateID()
    {
        this.dataTransferController.CloudSaving();
    }

    public void RestoreData()
    {
        this.dataTransferController.CloudLoading();
    }

    public void InitSaveData()
    {
        this.dataTransferController.ShowInit();
    }

    public void CloseApplication()
    {
        Application.Quit();
    }


}
