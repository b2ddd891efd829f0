/*
 * Base for modal dialogs. Awake calls the virtual Init, which wraps the protected buttons list in
 * a ButtonManager; subclasses fill that list. Update forwards to the virtual CustomUpdate.
 * ShowDialog instantiates a prefab under the main camera and stores the close callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonDialog : MonoBehaviour {

    public delegate void DialogEvent();

    public DialogEvent OnCloseEvent = null;

    protected List<SimpleButton> buttons = new List<SimpleButton>();

    protected ButtonManager buttonManager;

    protected bool dialogShowed = false;

    void Awake()
    {
        Init();
    }
	
	// Update is called once per frame
	void Update () {
        CustomUpdate();
	}

    public virtual void CustomUpdate()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        buttonManager.buttonsRectProcess(pos);

        if (Input.GetKeyDown(KeyCode.Escape))
            Close();
    }

    public virtual void Init()
    {
        buttonManager = new ButtonManager(buttons);
    }

    public void Close()
    {
        // While dialogShowed is set, Close does nothing, so neither the callback nor the destroy
        // happens.
        if (dialogShowed)
            return;
        if (OnCloseEvent != null)
            OnCloseEvent();
        LoadVideo.instance.HideBanner(0);
        Destroy(gameObject);
    }

    public static CommonDialog ShowDialog(CommonDialog dialogType, DialogEvent closeDialog)
    {
        CommonDialog wnd = Instantiate(dialogType);
        wnd.transform.parent = Camera.main.transform;
        // The world z read after parenting is reused as the local z, and x and y are centred on
        // the camera.
        wnd.transform.localPosition = new Vector3(0, 0, wnd.transform.position.z);
        wnd.OnCloseEvent = closeDialog;
        return wnd;
    }
}
