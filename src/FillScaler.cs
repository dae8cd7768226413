using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FillScaler : MonoBehaviour {
	[HideInInspector]
	public List<ScalableFill> scalableFills;
	[HideInInspector]
	public Vector2 containerSize;
	public bool positionHorizontally = true;
	
	[HideInInspector]
	public bool showDebugSizeOutline = true;


	public virtual void Start () {
		int children = transform.childCount;
		// Only direct children are picked up, in hierarchy order, which sets the layout order.
		scalableFills.Clear();
		
		for(int i = 0; i < children; i++){
			ScalableFill scalableFill = transform.GetChild( i ).GetComponent<ScalableFill>();
			if( scalableFill ){
				scalableFills.Add( scalableFill );
			}
		}
	}

	public void Update () {
		SpaceOutFills();
		ResizeSections();
		PositionSections();
	}

	protected virtual void PositionSections(){
		float currentPos = 0;
		
		
		for (int i = 0, scalableLen = scalableFills.Count; i < scalableLen; i++) {
			float fillPercentage = scalableFills[ i ].fillPercentage;
			currentPos += fillPercentage;
			
			// Center in 0..1, shifted so that 0.5 sits at local origin. Example: with widths 0.3
			// and 0.7, the second center is 0.65, giving an x of 0.15 times the width.
			float elementCenter = currentPos - ( fillPercentage * 0.5f );
			
			Vector3 pos = Vector3.zero;
			
			if( positionHorizontally ){
				pos.x = elementCenter * containerSize.x - containerSize.x * 0.5f;
			}else{
				pos.y = elementCenter * containerSize.y - containerSize.y * 0.5f;
			}
			
			//the current part's transform gets the position
			scalableFills[i].transform.localPosition = pos;
		}
	}
	
	protected virtual void ResizeSections(){
		foreach(ScalableFill s in scalableFills){
			Vector2 size = new Vector2(s.fillPercentage * containerSize.x, s.fillPercentage * containerSize.y);
			if(positionHorizontally)
				size.y = containerSize.y;
			else
				size.x = containerSize.x;
			s.ResizeTo( size	);
		}
	}
	
	private void SpaceOutFills(){
		List<ScalableFill> added = new List<ScalableFill>();
		
		foreach(ScalableFill s in scalableFills){
			if( s.addedToHierarchy == false ){
				added.Add( s );
			}
		}
		
		if( added.Count != 0 ){
			// this means that the new fill has been added to the scalable flll collection and will need to be given
			// a fill percentage
			
			// here will will go though the exsisting fills and reduce their sizes
			float space = 0.2f;//new fill size
			
			// The new fills' share is taken evenly from the old ones. Example: one new fill among
			// three takes 0.1 from each old fill; if every fill is new this divides by zero.
			float totalCut = added.Count * space;
			totalCut /= scalableFills.Count - added.Count;
			
			foreach(ScalableFill s in scalableFills){
				if( s.addedToHierarchy ){
					s.fillPercentage -= totalCut;
				}
			}
			
			// now we will space the new fill to the percentage of the newly added fill
			foreach(ScalableFill s in added){
				s.fillPercentage = space;
				s.addedToHierarchy = true;
			}
		}else{
			// if there are no fills that have just been added, then space out everything evenly
			float totalFillPercentage = 0;
			foreach(ScalableFill s in scalableFills){
				totalFillPercentage += s.fillPercentage;
			}
			
			// Spreads any gap from 1 evenly, so the percentages sum to 1.
			float leftOverSpace = 1 - totalFillPercentage;
			
			leftOverSpace /= scalableFills.Count;
			
			foreach(ScalableFill s in scalableFills){
				s.fillPercentage += leftOverSpace;
			}
		}
	}
}
