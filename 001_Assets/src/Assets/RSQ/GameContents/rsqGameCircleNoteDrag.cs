/*
 * Inherits rsqGameCircleNotable's whole note timeline and adds no members.
 */
using UnityEngine;

public class rsqGameCircleNoteDrag : rsqGameCircleNotable {

}
