/*
 * Declares the icon kinds and button combinations a message can use, plus a parameterless callback
 * type for the done click.
 */
namespace zenvetix
{
    /**
     * 图标类型
     * */
    public enum MessageIconType
    {
        SUCCESS,
        FAIL,
        QUESTION,
        WARING,
        SCAN_CODE,
        NONE
    }
    /**
     * 按钮组合
     * */
    public enum MessageButtonType
    {
        DONE, //完成按钮
        OK_CANCEL, //确定/取消
        CANCEL //CANCEL按钮
    }
    public delegate void ClickDoneEvent();
}
