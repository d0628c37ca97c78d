using UnityEngine;
using UnityEngine.UI;


public class ShopGenerator : MonoBehaviour {

    public CanvasScaler root;
    public ScrollRectSnap snap;
	public GameObject item;
	public GameObject page;

    public int maxLine;
    public int maxColumn;

    private ItemShop[] listItem;
    private GameObject[] listPage;

    private bool generated = false;

	// Use this for initialization
	void Start () {
		Generate();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Generate() {

		if (!generated) {
			generated = true;

			// récuperer la taille de l'écran en pixel
			float w = root.GetComponent<RectTransform>().rect.width;


			listItem = new ItemShop[ThemeManager.Instance.themes.Count];

			int nPages = Mathf.CeilToInt((listItem.Length / (float)(maxLine * maxColumn)));
			listPage = new GameObject[nPages];
			float[] listPos = new float[nPages];
            float cpos = 0;
            float inc = 1.0f / (nPages - 1);
			

			for (int i = 0; i < listPage.Length; i++) {

				// instance une page et la place sur l'écran
				listPage[i] = Instantiate(page);
				listPage[i].transform.SetParent(transform);
				listPage[i].transform.localScale = Vector3.one;

				float start = -(w * nPages) / 2;
				listPage[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(start + ((i + 1) * w) - (w / 2), 0);

                listPos[i] = cpos;
                cpos += inc;

			}

            snap.SetScreenPos(listPos);

			// redimensionne le conteneur en fonction du nombre de page
			Vector2 sd = GetComponent<RectTransform>().sizeDelta;
			sd.x = w * nPages;
			GetComponent<RectTransform>().sizeDelta = sd;


			// repositionne le conteneur
			Vector2 np = GetComponent<RectTransform>().anchoredPosition;
			np.x = w * nPages;
			GetComponent<RectTransform>().anchoredPosition = np;


			// pour chaque item
			for (int i = 0; i < listItem.Length; i++) {

				// determine sur quelle page il va se trouver
				int npage = Mathf.CeilToInt(i / (maxLine * maxColumn));


				// instance l'item dans le dossier correspondant
				listItem[i] = Instantiate(item).GetComponent<ItemShop>();
				listItem[i].transform.SetParent(listPage[npage].transform);
				listItem[i].transform.localScale = Vector3.one;

				listItem[i].Init(i, Common.SHOP_PRICE);

			}
		}

        ItemShop.current = listItem[Common.Instance.currentTheme];
        ItemShop.current.checkSelected();
        ReloadState();
	}

	public void ReloadState() {
		for (int i = 0; i < listItem.Length; i++)
			listItem[i].updateView();
	}

    public void RotateItem(Vector2 scroll)
    {
		if (listPage == null)
			return;

		if (listItem == null)
			return;

        float zAngle = scroll.x * 360 * (listPage.Length - 1);

        Quaternion rot = Quaternion.Euler(new Vector3(0, 0, zAngle));
        for (int i = 0; i < listItem.Length; i++)
			listItem [i].transform.localRotation = rot;
    }
}
