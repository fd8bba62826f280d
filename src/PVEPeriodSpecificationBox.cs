/*
 * Declares an empty box type deriving from UIBoxBase with no members.
 */
using UnityEngine;
public class PVEPeriodSpecificationBox:UIBoxBase{


}
