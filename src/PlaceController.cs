/*
 * Draws one crossword grid cell as a pooled object and holds the letter the player has placed in
 * it. Init binds a GamePlay.Cell, positions the object and shows the root for its type: an answer
 * letter, a single clue, a double clue, or nothing for type b. Clue arrows are chosen by matching
 * child object names to the cell's direction strings. Answer cells compare the placed letter with
 * the expected one to show the correct marker, accept hits and report success to the HUD.
 */
using UnityEngine;
using RTLTMPro;
using UnityEngine.UI;
using Dalsaza.Tool.ObjectPool;
using UnityEngine.Events;

public class PlaceController : MonoBehaviour, ObjectPoolInterface
{
    #region VarClass
    public enum Arrow
    {
        Up,
        Down,
        Left,
        Right
    }

    public enum State
    {
        None,
        False,
        True
    }
    #endregion

    #region Inspector Var
    /// <summary>
    /// Set by Init; every check below reads the type, Letter and clue data from it.
    /// </summary>
    public GamePlay.Cell cell;
    /// <summary>
    /// Letter the player placed; Init clears it and SetNowValue replaces it.
    /// </summary>
    public string nowchar;
    public BoxCollider2D box;
    [Header("-> Shower")]
    public GameObject selectedObj;
    public GameObject trueObj;

    [Header("-> Show Char")]
    public GameObject charRoot;
    public RTLTextMeshPro3D char_txt;
    public Color normalClr, SelectClr;

    [Header("-> Q1")]
    public GameObject q1Root;
    public RTLTextMeshPro3D q1_txt;
    public GameObject q1_down, q1_left, q1_leftDonw, q1_downLeft, q1_rigthDown, q1_upLeft;

    [Header("-> Q2")]
    public GameObject q2Root;
    public RTLTextMeshPro3D q2_01_txt;
    public GameObject q2_01_left, q2_01_upLeft, q2_01_rigthDown, q2_01_leftDonw;
    public RTLTextMeshPro3D q2_02_txt;
    public GameObject q2_02_left, q2_02_down, q2_02_downLeft, q2_02_rigthDown, q2_02_leftDonw;

    [Header("-> Border")]
    public GameObject borderRoot;
    public GameObject border_U, border_D, border_L, border_R;
    #endregion

    #region Public Function
    public bool isTrue { get => cell.Letter == nowchar; }

    public void Init(GamePlay.Cell _cell, Vector2 _pos)
    {
        // Turning the object off and on makes Unity run OnDisable and OnEnable on it and its
        // children, even when a reused instance is already active.
        gameObject.SetActive(true);
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        // Borders are turned back on here because type b switches borderRoot off, and a reused
        // instance would otherwise keep that.
        borderRoot.SetActive(true);

        cell = _cell;
        nowchar = string.Empty;
        box.enabled = false;
        transform.position = _pos;
        switch (cell.type)
        {
            case GamePlay.Type.a:
                charRoot.SetActive(true);
                q1Root.SetActive(false);
                q2Root.SetActive(false);
                char_txt.text = cell.Letter;
                break;
            case GamePlay.Type.q1:
                charRoot.SetActive(false);
                q1Root.SetActive(true);
                q2Root.SetActive(false);
                q1_txt.text = cell.q1.Q;
                break;
            case GamePlay.Type.q2:
                charRoot.SetActive(false);
                q1Root.SetActive(false);
                q2Root.SetActive(true);
                q2_01_txt.text = cell.q2.TopQ;
                q2_02_txt.text = cell.q2.BottomQ;
                break;
            case GamePlay.Type.b:
                charRoot.SetActive(false);
                q1Root.SetActive(false);
                q2Root.SetActive(false);
                borderRoot.SetActive(false);
                break;
        }
        // UpdateState needs both cell and the cleared nowchar, so it runs after they are set;
        // Select(false) resets the highlight and colour left from a previous use.
        UpdateShower();
        UpdateState();
        Select(false);
        box.enabled = true;
        // All four border sides start hidden. Callers must turn on the sides they need with
        // SetBorder after Init, because Init hides them again.
        border_U.SetActive(false);
        border_R.SetActive(false);
        border_D.SetActive(false);
        border_L.SetActive(false);
    }

    /// <summary>
    /// Only switches a side on; in this class sides are switched off only by Init.
    /// </summary>
    public void SetBorder(Arrow _arrow)
    {
        switch (_arrow)
        {
            case Arrow.Up:
                border_U.SetActive(true);
                break;
            case Arrow.Down:
                border_D.SetActive(true);
                break;
            case Arrow.Left:
                border_L.SetActive(true);
                break;
            case Arrow.Right:
                border_R.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// A pooled place counts as in use while its GameObject is active; Hide returns it to the
    /// inactive state.
    /// </summary>
    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateShower()
    {
        // Each arrow object is shown only if its GameObject name equals the direction string, so a
        // direction that matches no child shows no arrow. Arrows on answer and type b cells are
        // left untouched.
        switch (cell.type)
        {
            case GamePlay.Type.q1:
                q1_down.SetActive(q1_down.name == cell.q1.Dir);
                q1_left.SetActive(q1_left.name == cell.q1.Dir);
                q1_leftDonw.SetActive(q1_leftDonw.name == cell.q1.Dir);
                q1_downLeft.SetActive(q1_downLeft.name == cell.q1.Dir);
                q1_rigthDown.SetActive(q1_rigthDown.name == cell.q1.Dir);
                q1_upLeft.SetActive(q1_upLeft.name == cell.q1.Dir);
                break;
            case GamePlay.Type.q2:
                q2_01_left.SetActive(q2_01_left.name == cell.q2.TopDir);
                q2_01_upLeft.SetActive(q2_01_upLeft.name == cell.q2.TopDir);
                q2_01_rigthDown.SetActive(q2_01_rigthDown.name == cell.q2.TopDir);
                q2_01_leftDonw.SetActive(q2_01_leftDonw.name == cell.q2.TopDir);
                q2_02_left.SetActive(q2_02_left.name == cell.q2.BottomDir);
                q2_02_down.SetActive(q2_02_down.name == cell.q2.BottomDir);
                q2_02_downLeft.SetActive(q2_02_downLeft.name == cell.q2.BottomDir);
                q2_02_rigthDown.SetActive(q2_02_rigthDown.name == cell.q2.BottomDir);
                q2_02_leftDonw.SetActive(q2_02_leftDonw.name == cell.q2.BottomDir);
                break;
        }
    }

    /// <summary>
    /// With _showTrue false, the letter and marker still update but the HUD is not notified.
    /// </summary>
    public void SetNowValue(string _letter, bool _showTrue = true)
    {
        nowchar = _letter;
        char_txt.text = nowchar;

        UpdateState();

        if (_showTrue && isTrue)
        {
            GameManager.gamePlay.hud.True();
        }
    }

    public void UpdateState()
    {
        // Only answer cells can show the correct marker; clue and type b cells keep it hidden.
        if (cell.type == GamePlay.Type.a)
        {
            if (isTrue) 
            {
                trueObj.SetActive(true);
            }
            else
            {
                trueObj.SetActive(false);
            }
        }
        else
        {
            trueObj.SetActive(false);
        }
    }

    internal bool OverlabPoint(Vector2 posClick)
    {
        // Solved cells ignore clicks, so a correct letter drops out of hit testing.
        if (isTrue)
        {
            return false;
        }

        // Clue and type b cells never register a hit, whatever area the collider covers.
        return (cell.type == GamePlay.Type.a) && (box.OverlapPoint(posClick));
    }

    /// <summary>
    /// The highlight object and the text colour change together, so the letter uses SelectClr only
    /// while selected.
    /// </summary>
    internal void Select(bool _state)
    {
        selectedObj.SetActive(_state);
        if (_state)
        {
            char_txt.color = SelectClr;
        }
        else
        {
            char_txt.color = normalClr;
        }
    }
    #endregion
}
