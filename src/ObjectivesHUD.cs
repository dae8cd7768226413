/*
 * Builds the in-game objectives list. Awake finds the ObjectivesPanel child and hides the HUD in
 * record mode. Start points the canvas at the UI camera and creates one InGameObjective for each
 * objective not already completed beforehand. If none are left to show, the title switches to the
 * localized all-completed text and is repositioned.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ObjectivesHUD: MonoBehaviour
{
	private RectTransform _objectivesPanel;
	private List<InGameObjective> _currentObjectiveVisuals;

	public Text title;
	public InGameObjective objectivePrefab;


	public void Awake()
	{
		_objectivesPanel = GetComponent<RectTransform>().Find("ObjectivesPanel").GetComponent<RectTransform>();
		_currentObjectiveVisuals = new List<InGameObjective>();
		/* if current mode is recording, dont show the hud*/
		if(ScreenRecordMode.IsOne()){
			gameObject.SetActive(false);
		}
	}

	public void Start()
	{
		Camera cameraUI = CameraUtils.findCameraByName("camera-ui");
		GetComponent<Canvas>().worldCamera = cameraUI;
		CreateObjectives();

	}

	public void DestroyCurrentObjectives()
	{
		// Guards against calls made before Awake has created the list.
		if (_currentObjectiveVisuals == null) return;
		foreach (InGameObjective obj in _currentObjectiveVisuals)
		{
			UnityEngine.Object.Destroy(obj.gameObject);
		}
		_currentObjectiveVisuals.Clear();
	}

	public void CreateObjectives()
	{
		// Clearing first lets CreateObjectives be called again without duplicating entries.
		DestroyCurrentObjectives();

		List<Objective> objectives = ValtatorObjectives.script.getAllObjectives();

		/* using flag to determinte if the title need to show "all completed" */
		var flag = true;
		foreach (Objective objective in objectives)
		{
			if (ValtatorObjectives.script.wasObjectiveCompletedOnForehand(objective)) continue;

			InGameObjective obj = GameObject.Instantiate(objectivePrefab);
			Sprite objImageSource = ObjectiveVisuals.script.getFromId(objective.getId()).smallImage;
			obj.image.sprite = objImageSource;
			obj.SetObjective(objective);
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position.
			obj.GetComponent<RectTransform>().SetParent(_objectivesPanel, false);
			if (_currentObjectiveVisuals != null)
			{
				_currentObjectiveVisuals.Add(obj);
			}
			flag = false;
		}

		if(flag){
			title.text = I2.Loc.ScriptLocalization.Get("Other/QuestsAllCompleted");
			title.rectTransform.anchoredPosition = new Vector2(0, 5);
		}

	}

}
