/*
 * Defines color themes and applies them to UI graphics. ThemeManager's changeTheme fires
 * OnThemeChange and then stores the index on Common. Each ThemeChange maps graphics to
 * Theme.element slots in co, snaps them to the current theme on enable and fades them when the
 * event fires. In the editor outside play mode it previews the test theme each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Theme {
    public enum element {
        cadre,
        balleMotif,
        raquette,
        ennemi,
        bgFonce,
        bgClair,
        ennemiContour
    }

    #region parametre d'un theme
    public string title;
    public Sprite img;
    public bool unlock;
    
    public List<Color> co = new List<Color> ();
    
    public bool winByGift;
    public bool showEditor = true;
    #endregion

    #region Constructeur
    /// <summary>
    /// Adds one white entry per element value, seven in all, so co[(int)element] is valid for a new
    /// theme.
    /// </summary>
    public Theme ()
    {
        int enumLenght = Enum.GetNames (typeof(Theme.element)).Length;
        for (int j = 0; j < enumLenght; ++j) {
            co.Add (Color.white);
        }
    }

    /// <summary>
    /// co is assigned by reference, so both themes share one color list. unlock and showEditor keep
    /// their defaults.
    /// </summary>
    public Theme (Theme t)
    {
        title = t.title;
        img = t.img;
        co = t.co;
        winByGift = t.winByGift;
    }
    #endregion
}

[Serializable]
public class ThemeChangeElement {
    public Theme.element element;
    public Graphic graphic;
}

[ExecuteInEditMode]
public class ThemeChange : MonoBehaviour
{
    public List<ThemeChangeElement> l;
    private Color [] fromColor;
    private Color [] toColor;

    private float lerp = -1f;

    private void Start ()
    {
        ThemeManager.Instance.OnThemeChange += themeChangeFade;
    }

    private void OnDestroy ()
    {
        if (ThemeManager.Instance != null) ThemeManager.Instance.OnThemeChange -= themeChangeFade;
    }

    private void themeChangeFade (Theme t)
    {
        if (l == null)return;

        fromColor = new Color[l.Count];
        toColor = new Color[l.Count];

        for (int i = 0; i < l.Count; ++i) {
            fromColor [i] = l [i].graphic.color;
            toColor [i] = t.co [(int)l [i].element];
            // The target keeps the graphic's current alpha, so only the RGB channels fade.
            toColor [i].a = fromColor [i].a;
        }
        lerp = 0f;
    }

    private void themeChange (Theme t)
    {
        if (l == null)return;
        // Cancels a running fade before setting colors directly.
        lerp = -1f;
        for (int i = 0; i < l.Count; ++i) {
            Color c = t.co [(int)l [i].element];
            c.a = l [i].graphic.color.a;
            l [i].graphic.color = c;
        }
    }

    private void OnEnable ()
    {
        lerp = -1f;
        themeChange (ThemeManager.Instance.themes [Common.Instance.currentTheme]);
    }

    private void Update ()
    {
        if (Application.isEditor && !Application.isPlaying) {
            if (ThemeManager.Instance.testTheme) themeChange (ThemeManager.Instance.themes [ThemeManager.Instance.testThemeIndex]);
            return;
        }
    }

    private void LateUpdate ()
    {
        if (lerp >= 0) {
            // lerp grows by twice the frame time, so a fade lasts 0.5 s, about 30 frames at 60
            // fps. At 1 the colors are pinned to the targets and lerp returns to -1.
            lerp += Time.deltaTime * 2;
            for (int i = 0; i < l.Count; ++i) {
                l [i].graphic.color = Color.Lerp (fromColor [i], toColor [i], lerp);
                if (lerp >= 1f)
                    l [i].graphic.color = toColor [i];
            }

            if (lerp >= 1f)
                lerp = -1;
        }
    }
}

[ExecuteInEditMode]
public class ThemeManager : MonoBehaviour
{

    #region Singleton
    private static ThemeManager instance = null;

    public static ThemeManager Instance {
        get {
            if (instance == null)
                instance = FindObjectOfType<ThemeManager> ();
            return instance;
        }
    }
    #endregion

    public List<Theme> themes = new List<Theme> ();
    public bool testTheme;
    public int testThemeIndex;

    public Action<Theme> OnThemeChange = delegate ( Theme t ) {
    };

    public void changeTheme (int i)
    {
        if (Common.Instance.currentTheme == i)
            return;
        // Listeners receive the new theme while Common still holds the old index; re-selecting the
        // current index fires nothing.
        OnThemeChange (themes [i]);
        Common.Instance.changeCurrentTheme (i);
    }
}
