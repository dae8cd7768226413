/*
 * A FillScaler whose object must also carry a ScalableFill.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ScalableFill))]
public class DetailFillScaler : FillScaler {
}
