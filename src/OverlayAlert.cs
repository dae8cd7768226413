/*
 * Alert overlay with a title, body text and a row of text buttons. Awake saves the title and
 * content as first set, and the placeholder methods always substitute into that saved template
 * rather than into text set later. AddButton clones a button prefab into the container and shows
 * the container. OnValidate rebuilds the button list from the container, and OnDestroy removes
 * each button's click listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class OverlayAlert : OverlayBox {
    public Text title;
    public Text content;
    [SerializeField] private Button _defaultTextButtonPrefab;
    [SerializeField] private RectTransform _buttonContainer;
    public List<Button> buttons;

    private string _originalTitle;
    private string _originalContent;

    public override void Awake() {
		base.Awake();
        _originalTitle = title != null ? title.text : string.Empty;
        _originalContent = content != null ? content.text : string.Empty;
    }

    public virtual void SetContent(string newTitle, string newContent) {
        // The title is always shown upper-cased; the content is kept as given.
        title.text = newTitle.ToUpper();
        content.text = newContent;
    }

    public Button AddButton(string buttonTitle) {
        _buttonContainer.gameObject.SetActive(true);
        Button button = Instantiate(_defaultTextButtonPrefab);
        button.transform.SetParent(_buttonContainer, false);
        button.GetComponentInChildren<Text>().text = buttonTitle;
        buttons.Add(button);
        return button;
    }

    public void replaceTitlePlaceHolder(string placeHolder, string replace)
    {
        // Replacement starts from the saved text, so repeated calls don't compound: a template
        // "Level {n}" replaced with "3" and then "4" ends as "Level 4".
        title.text = _originalTitle.Replace(placeHolder, replace);
    }

    public void replaceContentPlaceHolder(string placeHolder, string replace)
    {
        content.text = _originalContent.Replace(placeHolder, replace);
    }

    public override void OnValidate()
    {
        if (_buttonContainer == null) return;

        var containerButtons = _buttonContainer.GetComponentsInChildren<Button>();
        if (containerButtons == null) return;
        buttons = _buttonContainer.GetComponentsInChildren<Button>().ToList();
			base.OnValidate();
    }

    public override void OnDestroy()
    {
        // Covers every button in the list, whether it came from the container or from AddButton.
        foreach (Button button in buttons)
        {
            button.onClick.RemoveAllListeners();
        }
    }
}
