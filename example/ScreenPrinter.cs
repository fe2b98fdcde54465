// The screen, short: the game state and time scale, the grid, the balances, the visible pages and panels with
// their texts and clickable buttons, and the sounds playing.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

public static class ScreenPrinter
{
    public static string Print()
    {
        var s = new StringBuilder();
        s.AppendLine($"== state: {GameManager.state}  time scale: {Time.timeScale}  time: {Time.time:0.00}");
        Grid(s);
        var balances = CurrencyManager.Instance.data.currencies.Select(c => $"{c.name} {c.nowCount}");
        s.AppendLine("balances: " + string.Join(" | ", balances));
        // Only direct children of the canvas count as panels. Anything nested under one is listed
        // inside that panel's block.
        foreach (Transform panel in GameScene.Canvas.transform)
            Panel(s, panel.gameObject);
        var sounds = Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name).ToList();
        if (sounds.Count > 0) s.AppendLine("sounds: " + string.Join(", ", sounds));
        // TrimEnd drops the final line break, so the text ends on its last line.
        return s.ToString().TrimEnd();
    }

    static void Grid(StringBuilder s)
    {
        var play = GameManager.gamePlay;
        // With no gameplay object, or with it inactive, the grid section is left out completely.
        if (play == null || !play.gameObject.activeInHierarchy) return;
        var cells = play.activePlace;
        s.AppendLine($"grid {play.row}x{play.colum} (tap ROW COL):");
        for (int r = 0; r < play.row; r++)
        {
            var row = new List<string>();
            // The cells.Count bound keeps a short activePlace list from going out of range. For
            // example, 3x4 with 10 cells gives rows of 4, 4 and 2.
            for (int c = 0; c < play.colum && r * play.colum + c < cells.Count; c++) row.Add(Cell(cells[r * play.colum + c]));
            s.AppendLine($"  {r}: " + string.Join(" | ", row));
        }
    }

    static string Cell(PlaceController p)
    {
        switch (p.cell.type)
        {
            case GamePlay.Type.a:
                return $"[{p.char_txt.text}]" + (p.trueObj.activeSelf ? "✓" : "") + (p.selectedObj.activeSelf ? "*" : "");
            case GamePlay.Type.q1:
                return $"«{p.q1_txt.text} {Arrow(p.q1Root)}»";
            case GamePlay.Type.q2:
                return $"«{p.q2_01_txt.text} {Arrow(p.q2_01_txt.transform.parent.gameObject)} / {p.q2_02_txt.text} {Arrow(p.q2_02_txt.transform.parent.gameObject)}»";
            default:
                return "[##]";
        }
    }

    /// <summary>
    /// Only active direct children of the holder are listed, and the holder's text objects are
    /// skipped. Searching with true also finds children of an inactive holder.
    /// </summary>
    static string Arrow(GameObject holder) =>
        string.Join(",", holder.GetComponentsInChildren<Transform>(true).Where(t => t.gameObject != holder && t.parent == holder.transform
            && t.gameObject.activeSelf && t.GetComponent<RTLTextMeshPro3D>() == null).Select(t => "→" + t.name));

    static bool Visible(GameObject panel)
    {
        if (!panel.activeInHierarchy) return false;
        var page = panel.GetComponent<PageStructure>();
        if (page == null) return true;
        // A page with an animator counts as hidden while in "Idle" or "Hide", whatever its root
        // shows.
        if (page.animator != null) return page.animator.currentStateName != "Idle" && page.animator.currentStateName != "Hide";
        return page.root == null || page.root.activeInHierarchy;
    }

    static void Panel(StringBuilder s, GameObject panel)
    {
        if (!Visible(panel)) return;
        var texts = panel.GetComponentsInChildren<RTLTextMeshPro>().Where(t => !string.IsNullOrEmpty(t.text))
            .Select(t => $"{t.name}: {t.text}").ToList();
        // Buttons that are not interactable are printed in parentheses.
        var buttons = panel.GetComponentsInChildren<Button>().Select(b => b.IsInteractable() ? b.name : $"({b.name})").ToList();
        var toggles = panel.GetComponentsInChildren<Toggle>().Select(t => $"{t.name}[{(t.isOn ? "on" : "off")}]").ToList();
        // A visible panel with no text, button or toggle prints nothing, not even its name.
        if (texts.Count + buttons.Count + toggles.Count == 0) return;
        var animator = panel.GetComponent<PageStructure>()?.animator;
        s.AppendLine($"[{panel.name}{(animator != null ? " " + animator.currentStateName : "")}]");
        if (texts.Count > 0) s.AppendLine("  " + string.Join("  ", texts));
        if (buttons.Count + toggles.Count > 0) s.AppendLine("  buttons: " + string.Join(" ", buttons.Concat(toggles)));
    }
}
