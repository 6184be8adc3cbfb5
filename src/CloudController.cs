/*
 * Moves the player's settings between BaseSetting and a Kii Cloud bucket as one JSON record keyed
 * by a short generated ID. Start signs in a pseudo user and binds the bucket. SaveCloudData packs
 * the BaseSetting fields into UserData, stores them under a fresh ID and keeps that ID in
 * PlayerPrefs under "UID". LoadCloudData finds the record by ID, writes its fields back to
 * BaseSetting and deletes it. Both paths report only through onGetDataDelegate, so the caller must
 * assign it before each call.
 */
using UnityEngine;
using System;
using KiiCorp.Cloud.Storage;

public class CloudController : MonoBehaviour
{
    public delegate void GetDataDelegate(bool b);
    /// <summary>
    /// DataTransferController reassigns this before each request, so only the handler of the latest
    /// request hears back.
    /// </summary>
    public GetDataDelegate onGetDataDelegate;

    private const string KII_BUCKET_NAME = "SaveData";
    private string uid;

    private KiiBucket appBucket;

    // Use this for initialization.
    void Start()
    {
        UserFields fields = new UserFields();
        fields.Displayname = "test";
        // The bucket below is bound right after this request is issued, not inside its callback,
        // so binding does not wait for registration or login.
        KiiUser.RegisterAsPseudoUser(fields, (user, e) =>
        {
            if (e != null)
            {
                Debug.LogError(e.Message);
                return;
            }
            // Signs in again with the access token the registration produced; a failure here is
            // only logged.
            KiiUser.LoginWithToken(KiiUser.AccessToken, (user2, e2) =>
            {
                if (e2 != null) Debug.LogError(e2.Message);
            });
        });
        this.appBucket = Kii.Bucket(KII_BUCKET_NAME);
    }
    private string GetUID()
    {
        // Format "N" gives 32 hex digits with no hyphens; keeping the first 12 yields an ID such
        // as a1b2c3d4e5f6, short enough to type on another device.
        return Guid.NewGuid().ToString("N").Substring(0, 12);
    }
    //--------------------------------
    // クラウドからロードする
    //--------------------------------
    public void LoadCloudData(string uid)
    {
        this.LoadGameData(uid);
    }

    //--------------------------------
    // クラウドから読み込み
    //--------------------------------
    private void LoadGameData(string uid)
    {
        Debug.Log("LoadGameData");
        // Matches the uid field written by SaveGameData; at most one record is fetched.
        KiiQuery query = new KiiQuery(KiiClause.Equals("uid", uid));
        query.Limit = 1;

        this.appBucket.Query(query, (result, e) =>
        {
            if (e != null)
            {
                this.onGetDataDelegate(false);
                return;
            }
            // An empty result reports false, just like a query error, so a mistyped ID and a
            // network failure look the same to the caller.
            if (result.Count > 0)
            {
                foreach (KiiObject obj in result)
                {
                    string gameData = (string)obj["gameData"];
                    UserData userData = JsonUtility.FromJson<UserData>(gameData);
                    BaseSetting.SetIsAddHiyokoList(userData.isAddHiyokoList);
                    BaseSetting.SetGetHiyokoCount(userData.getHiyokoCount);
                    BaseSetting.IsInitialize = userData.isInitialize;
                    BaseSetting.IsSoundInitialize = userData.isSoundInitialize;
                    BaseSetting.IsTutorialCheck = userData.isTutorialCheck;
                    BaseSetting.Exp = userData.exp;
                    BaseSetting.Level = userData.level;
                    BaseSetting.HiyokoPoints = userData.hiyokoPoints;
                    BaseSetting.BgmVolume = userData.bgmVolume;
                    BaseSetting.SeVolume = userData.seVolume;
                    BaseSetting.IsClearMessage = userData.isClearMessage;
                    BaseSetting.RoulettePoint = userData.roulettePoint;
                    BaseSetting.BoostTime = userData.boostTime;
                    BaseSetting.LoginDate = userData.loginDate;
                    BaseSetting.IsOpenBookChick = userData.isOpenBookChick;
                    // Settings are applied and saved locally before the cloud record is deleted,
                    // so a failed delete reports false even though the data was already restored;
                    // the delete makes each uploaded ID good for one restore.
                    BaseSetting.SaveData();
                    obj.Delete((deletedObj, d) =>
                    {
                        if (d != null)
                        {
                            // Exception occurred in Deletion
                            this.onGetDataDelegate(false);
                            return;
                        }
                        // No Exception occurred in  Deletion
                        this.onGetDataDelegate(true);
                    });
                }
            }
            else
            {
                this.onGetDataDelegate(false);
            }
        });

    }


    //--------------------------------
    // クラウドに保存する
    //--------------------------------
    public void SaveCloudData()
    {
        Debug.Log("SaveCloudData");
        this.SaveGameData();
    }

    //---------------------------------
    // クラウドへの保存
    //---------------------------------
    private void SaveGameData()
    {
        UserData userData = new UserData();
        userData.isAddHiyokoList = BaseSetting.GetIsAddHiyokoList();
        userData.getHiyokoCount = BaseSetting.GetGetHiyokoCount();
        userData.isInitialize = BaseSetting.IsInitialize;
        userData.isSoundInitialize = BaseSetting.IsSoundInitialize;
        userData.isTutorialCheck = BaseSetting.IsTutorialCheck;
        userData.exp = BaseSetting.Exp;
        userData.level = BaseSetting.Level;
        userData.hiyokoPoints = BaseSetting.HiyokoPoints;
        userData.bgmVolume = BaseSetting.BgmVolume;
        userData.seVolume = BaseSetting.SeVolume;
        userData.isClearMessage = BaseSetting.IsClearMessage;
        userData.roulettePoint = BaseSetting.RoulettePoint;
        userData.boostTime = BaseSetting.BoostTime;
        userData.loginDate = BaseSetting.LoginDate;
        userData.isOpenBookChick = BaseSetting.IsOpenBookChick;
        // The second argument pretty-prints the JSON; LoadGameData must read back the same
        // UserData fields.
        string jsonData = JsonUtility.ToJson(userData, true);

        // KiiObjectの作成
        KiiObject obj = this.appBucket.NewKiiObject();
        // Each save generates a new ID, so every call creates a separate record instead of
        // updating an earlier one.
        string id = this.GetUID();
        obj["uid"] = id;
        obj["gameData"] = jsonData;
        Debug.Log(jsonData);

        obj.Save((savedObj, e) =>
        {
            if (e != null)
            {
                // Exception occurred in saving
                Debug.Log(e.ToString());
                this.onGetDataDelegate(false);
            }
            else
            {
                // The ID is kept only after the server accepted the object, so DataTransferID and
                // the parameterless CloudLoading only see IDs that were stored.
                PlayerPrefs.SetString("UID", id);
                // No Exception occurred in saving
                this.onGetDataDelegate(true);
            }
        });
    }

    private void LoadData()
    {
        Debug.Log("DataSet:LoadData");

    }
}
