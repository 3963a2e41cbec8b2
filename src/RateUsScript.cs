/*
 * Declares an empty MonoBehaviour; the level scene builds one inactive as the result screen's
 * rateUs.
 */
using UnityEngine;

public class RateUsScript : MonoBehaviour {
}
