using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start scene: the loading screen with its first-run consent panels, the managers that stay for
/// the whole run (HttpManager with HttpDriver, NBMediationManager, BIManager) and this scene's
/// AlertManager.
/// </summary>
public static class StartScene
{
    public static void Register()
    {
        Engine.RegisterScene("StartScene", Build);
    }

    static void Build()
    {
        // Made first, so HttpManager.Start sets the device id before the loading screen's Start logs
        // in; HttpDriver sits on the same object, as it does not keep itself across scenes.
        GameObject http = new GameObject("HttpManager");
        http.AddComponent<HttpManager>();
        http.AddComponent<HttpDriver>();
        new GameObject("NBMediationManager").AddComponent<NBMediationManager>();
        new GameObject("BIManager").AddComponent<BIManager>();

        GameObject loadingPanel = new GameObject("LoadingPanel");
        LoadingPanelController loading = loadingPanel.AddComponent<LoadingPanelController>();

        GameObject consent = Child("ServiceAndPolicyPanel", loadingPanel, false);
        Button agree = Child("ButtonAgree", consent).AddComponent<Button>();
        agree.onClick.AddListener(loading.StartLogin);
        agree.onClick.AddListener(() => consent.SetActive(false));
        Child("ButtonService", consent).AddComponent<Button>().onClick.AddListener(loading.ShowServicePanel);
        Child("ButtonPolicy", consent).AddComponent<Button>().onClick.AddListener(loading.ShowPolicyPanel);

        loading.serviceAndPolicyPanel = consent;
        loading.servicePanel = Child("ServicePanel", loadingPanel, false);
        loading.servicePanel.AddComponent<ServicePanelController>();
        loading.policyPanel = Child("PolicyPanel", loadingPanel, false);
        loading.policyPanel.AddComponent<ServicePanelController>();

        AlertManager alert = new GameObject("AlertManager").AddComponent<AlertManager>();
        alert.waitingPanel = Child("WaitingPanel", alert.gameObject, false);
        alert.waitingPanel.AddComponent<WaitingPanelController>();
    }

    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }
}
