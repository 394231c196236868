///<summary>
///参照表布局方式类型。
///</summary>
public enum AlignmentType
{       
    ///<summary>
    ///左对齐。
    ///</summary>
    left    = 0,   

    ///<summary>
    ///水平居中。
    ///</summary>
    center  = 1,     

    ///<summary>
    ///与左对齐相反。
    ///</summary>
    right   = 2,  		
}
