/*
 * Empty serializable type held as the dto field of PersistentDataItem.
 */
using UnityEngine;

[System.Serializable]
public class PersistentDataEntry {
}
