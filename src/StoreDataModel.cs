/*
 * Declares StoreDataModel, a BaseDataModel with no members of its own.
 */
using UnityEngine;
using LitJson;

public class StoreDataModel : BaseDataModel
{

}
