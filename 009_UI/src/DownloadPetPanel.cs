using System.Collections;

/// <summary>
/// 下载宠物: shows the pet's download panel (PetDowlandUI, the pet's Spine with the progress)
/// while PetModelManager downloads the pet's model, then hides it and calls back. A failed
/// download shows a tip.
/// </summary>
public static class DownloadPetPanel
{
    public static void Show(int petId, int depth, CallBack_Void callback)
    {
        PetModelManager manager = PetModelManager.SharedPetModelManager();
        manager.curLoadId = petId;
        PetDowlandUI.Show();
        manager.StartCoroutine(WaitDownload(manager, petId, callback));
    }

    static IEnumerator WaitDownload(PetModelManager manager, int petId, CallBack_Void callback)
    {
        // the download LoadPetAsset started, then one frame for the model to be stored
        yield return manager.m_PetAssetFromWWW;
        yield return null;
        UIManager.instance.HidePanel(PanelNames.PetDowlandPanel);
        if (!manager.IsLoadPetModel(petId))
        {
            UIManager.instance.showMyTips("下载失败");
        }
        if (callback != null)
            callback();
    }
}
