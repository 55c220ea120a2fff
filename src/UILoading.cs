/*
 * Shows a loading screen during an async scene load, easing a progress bar and percentage label
 * toward the load's progress. Once the bar reaches 100 the object hides itself, and OnDisable
 * fires the one-shot close listeners before the one-shot loaded listeners run. While enabled it
 * registers with BackButton as a popup and shows one randomly chosen element.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILoading : MonoBehaviour, IPopup
{
    int elementIndex;
    UIManager managerUI;

    Coroutine loadingCoroutine;
    AsyncOperation asyncOperation;

    [SerializeField]
    Text loadingLabel;
    [SerializeField]
    Slider loadingBar;
    [SerializeField]
    GameObject[] element;

    UnityEvent onLoaded = new UnityEvent();
    UnityEvent onClose = new UnityEvent();

    void Awake()
    {
        Locator.Add<UILoading>(this);
    }

    void Start()
    {
        managerUI = Locator.Get<UIManager>();
        if (!managerUI)
        {
            return;
        }
        managerUI.m_TipSlider = this.loadingBar;
        managerUI.m_LoadingText = this.loadingLabel;
    }

    void OnEnable()
    {
        BackButton.AddPopup(this);
        if (element == null || element.Length == 0)
            return;
        // Integer Random.Range excludes the max, so the index is 0 to Length-1; it is kept so
        // OnDisable hides the same element.
        elementIndex = UnityEngine.Random.Range(0, element.Length);
        element[elementIndex].SetActive(true);
    }
    void OnDisable()
    {
        if (element != null && element.Length > 0)
            element[elementIndex].SetActive(false);
        BackButton.RemovePopup(this);
        OnCloseInvoke();
    }

    public void RemovePopup()
    {
		// From a level this goes to LevelSelect, from Tutorial or LevelSelect to Menu; in any
		// other scene it does nothing.
		if(SceneManagement.IsLevel) {
			SceneManagement.Load("LevelSelect");
		} else {
			switch(SceneManagement.Name) {
				case "Tutorial":
				case "LevelSelect":
					SceneManagement.Load("Menu");
				break;
			}
		}
    }

    public void LoadAsync(string sceneName)
    {
        gameObject.SetActive(true);
        asyncOperation = SceneManagement.LoadAsync(sceneName);

        // Stops a previous load's coroutine so two loops never drive the same bar.
        if (loadingCoroutine != null)
            StopCoroutine(loadingCoroutine);

        loadingBar.value = 0;
        InternalLoadAsync();
    }

    public void LoadAsync(string sceneName, UnityAction call)
    {
        LoadAsync(sceneName);
        onLoaded.AddListener(call);
    }

    public void AddOnClose(UnityAction call)
    {
        onClose.AddListener(call);
    }

    void InternalLoadAsync()
    {
        loadingCoroutine = StartCoroutine(IE_LoadAsync());
    }

    IEnumerator IE_LoadAsync()
    {
        float newValue = 0, t = 0;

        while (loadingBar.value < 100 && gameObject.activeSelf)
        {
            // t reaches 1 after half a second and Lerp clamps it, so the bar eases from 0 up to
            // the current progress. Example: after 0.25 s with progress 0.6, newValue is 60, t is
            // 0.5, the bar shows 30 and the label reads Loading 60%.
            t += Time.deltaTime / 0.5f;
            newValue = asyncOperation.progress * 100;

            SetLoadingBar(0, newValue, t);
            loadingLabel.text = string.Format("Loading {0}%", Mathf.RoundToInt(newValue));
            yield return null;
        }

        gameObject.SetActive(false);
        OnLoadedInvoke();
    }

    void SetLoadingBar(float from, float to, float time)
    {
        loadingBar.value = Mathf.Lerp(from, to, time);
    }

    void OnLoadedInvoke()
    {
        if (onLoaded == null)
            return;
        onLoaded.Invoke();
        // Listeners are cleared after firing, so a callback attached to one load does not run
        // again on the next.
        onLoaded.RemoveAllListeners();
    }

    void OnCloseInvoke()
    {
        if (onClose == null)
            return;
        onClose.Invoke();
        onClose.RemoveAllListeners();
    }
}
