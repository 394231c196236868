/// <summary>
/// 对象属性类型
/// </summary>
public enum StaType {
  
    ///<summary>物体位置 </summary>
    位置,
    ///<summary> 物体旋转 </summary>
    旋转,
    ///<summary>  物体缩放 </summary>
    缩放,
    ///<summary>物体颜色 </summary>
    颜色,
    ///<summary>物体透明度</summary>
    透明
}
