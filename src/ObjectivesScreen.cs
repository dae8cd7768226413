/*
 * Plays the objectives completed in the current level one at a time. Awake takes the completed
 * list and marks those objectives as done. ShowCompletedObjectives starts a chain in which each
 * large visual, when its animation ends, calls ShowNextObjective to show the next. When the list
 * runs out, onObjectivesShown fires, after 0.5 s if nothing was shown at all. SkipToNextObjective
 * cuts the current animation short and advances the same chain.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class ObjectivesScreen : MonoBehaviour {
	public delegate void ObjectivesShown();
    public ObjectiveVisualLarge objectiveContainerPrefab;
    [SerializeField] private ObjectiveCollection _collectionObjectives;		//添加的脚本
    public RectTransform objectivesContainer;
    /// <summary>
    /// Invoked without a null check when the list runs out, so it must be assigned before
    /// ShowCompletedObjectives is called.
    /// </summary>
    public ObjectivesScreen.ObjectivesShown onObjectivesShown;

    private List<Objective> _completedObjectives;
    private ObjectiveVisualLarge _currentObjectiveVisual;
    /// <summary>
    /// Gives each created visual a sequence number, starting at 1.
    /// </summary>
    private int _animationNumber;
	private bool _firstObjective = true;

	public void Awake() {
	    // Read before marking, so the list holds only objectives newly completed in this level.
	    _completedObjectives = ValtatorObjectives.script.GetAllCompletedObjectives();
		ValtatorObjectives.script.MarkCompletedObjectivesAsCompleted();

		print("当前关卡新完成任务(目标)数量:" + _completedObjectives.Count);
	}

	public void Start()
	{
		//重置视频看视频复活按钮状态
		if(Levels.script.isSeetOutVideo){
			print("结算时重置视频奖励");
			Levels.script.isSeetOutVideo = false;
		}
	}

	public int ObjectivesCleared()
	{
	    return _completedObjectives.Count;
	}

	public void ShowCompletedObjectives() {
		ShowNextObjective();
	}

	private void ClearCurrentObjectiveVisual() {
		if(_currentObjectiveVisual != null) {
			// Unsubscribing stops an old visual from advancing the chain a second time.
			_currentObjectiveVisual.onAnimationDone -= this.ShowNextObjective;
			_currentObjectiveVisual.indicator.Hide();
		}
	}

	public void SkipToNextObjective() {
		// Requires a visual to be showing, so it only works after ShowCompletedObjectives has
		// shown one.
		_currentObjectiveVisual.Skip();
		ShowNextObjective();
	}

	private int GetAnimationNumber() {
		_animationNumber ++;
		return _animationNumber;
	}

	private void ShowNextObjective() {
		print("显示任务");
		this.ClearCurrentObjectiveVisual();
		if (_completedObjectives.Count > 0) {
			print("显示任务");
			ObjectiveVisualLarge objectiveVisualLarge = CreateObjective(_completedObjectives[0]);
			objectiveVisualLarge.onAnimationDone += this.ShowNextObjective;
			objectiveVisualLarge.startStateAnimation();
			_currentObjectiveVisual = objectiveVisualLarge;
			// Removing the head after creating its visual makes the list a queue consumed front to
			// back.
			_completedObjectives.RemoveAt(0);
		}
		else
		{
			print("所有任务都显示完了");
			// _firstObjective is true only on the first call, so an empty list still waits 0.5 s
			// before reporting; later calls report at once.
			if(_firstObjective){
				Invoke("invokeCallObjectivesShown", .5f);
			} else {
				onObjectivesShown();
			}
		}
		_firstObjective = false;
	}

	private void invokeCallObjectivesShown(){
		onObjectivesShown();
	}

	private ObjectiveVisualLarge CreateObjective(Objective objective) {
	    ObjectiveVisualLarge objectiveContainer = GameObject.Instantiate(objectiveContainerPrefab);
	    objectiveContainer.animationNumber = this.GetAnimationNumber();

		// Looks up display data by current scene name and objective id; a missing entry falls back
		// to a default DTO, so the title and reward are still set.
		ObjectiveDTO objectiveDTO = _collectionObjectives.getItemById(Application.loadedLevelName, objective.getId());
		if(objectiveDTO == null){
			objectiveDTO = new ObjectiveDTO();
		}
		objectiveContainer.objective = objective;
		objectiveContainer.SetTitle(objectiveDTO.GetName(0));
		objectiveContainer.SetReward(objectiveDTO.coinReward);


		objectiveContainer.transform.SetParent(objectivesContainer, false);
		Vector3 containerZposition = objectiveContainer.transform.position;
		containerZposition.z -= 0.2f;/*allowing other mesh/box renderers to be drawn underneath the objectives */
		objectiveContainer.transform.position = containerZposition;

		var sharedData = ObjectiveVisuals.script.getFromId(objective.getId());
		ObjectiveLargeIndicator referenceIndicator = sharedData.largeIndicator;
	    // The shared reference indicator is reset (no autoplay, active, identity rotation, origin,
	    // unit scale) before cloning so every copy starts alike. The clone then sits 40 units in
	    // front inside the container, scaled by 20.
	    referenceIndicator.GetComponent<Animation>().playAutomatically = false;
		referenceIndicator.gameObject.SetActive(true);
		referenceIndicator.transform.localRotation = Quaternion.identity;
		referenceIndicator.transform.position = new Vector3(0, 0, 0);
		referenceIndicator.transform.localScale =Vector3.one;
		ObjectiveLargeIndicator indicator = GameObject.Instantiate(referenceIndicator);
		indicator.transform.SetParent(objectiveContainer.transform, false);
		indicator.transform.localPosition = new Vector3(0, 0, -40);
		indicator.transform.localScale = Vector3.one * 20f;

		objectiveContainer.setIndicator(indicator);
		// Raises the sorting order so the visual draws above the overlay stack.
		objectiveContainer.incSortingOrder(OverlayManager.script.GetSortingOrderForTop());


		return objectiveContainer;
	}
}
