/*
 * Tints every SpriteRenderer under rootNode with color, skipping each blacklisted node together
 * with its whole subtree; it applies on Start and again whenever color changes on an unpaused
 * frame.
 */
using UnityEngine;

public class SetPainter : MonoBehaviour
{
    public Color color;
    public GameObject rootNode;
    public GameObject[] blacklist;
    Color _previousColor;

    void Start()
    {
        _previousColor = color;
        ApplyColor();
    }

    void Update()
    {
        if (Logic.GetInstance().isPaused)
            return;

        if (color != _previousColor)
        {
            ApplyColor();
        }
        // Paused frames return before this line, so a colour set during a pause is applied on the
        // first unpaused frame.
        _previousColor = color;
    }

    void ApplyColor()
    {
        ApplyColorToNode(color, rootNode);
    }

    void ApplyColorToNode(Color c, GameObject node)
    {
        if (IsNodeOnBlacklist(node))
        {
            return;
        }
        SpriteRenderer sr = node.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.color = c;
        }
        foreach (Transform child in node.transform)
        {
            ApplyColorToNode(c, child.gameObject);
        }
    }
    bool IsNodeOnBlacklist(GameObject node)
    { 
        for (int i = 0; i < blacklist.Length; ++i)
        {
            if (blacklist[i] == node)
            {
                return true;
            }
        }
        return false;
    }
}
