/*
 * Panel that shows a description, closes on its cancel button and starts hidden.
 */
using UnityEngine;

public class InfoPanel : Panel
{
    public tk2dTextMesh description;
    public tk2dUIItem btnCancel;
    public void Show(string s="")
    {
        // The text is set before the base Show, so the panel does not open with the previous text.
        description.text = s;
        base.Show();
    }

    void OnEnable()
    {
        btnCancel.OnClick += Hide;
    }

    private void OnDisable()
    {
        btnCancel.OnClick -= Hide;
    }

    private void Start()
    {
        base.Hide();
    }
}
