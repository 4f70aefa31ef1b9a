using Editor.Domain.EditorDB;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 电话(读取与结构见 BEditorItem; 编辑、校验、在线操作等见其他部分)
    /// </summary>
    public partial class BPhone : BEditorItem<MPhone>
    {
    }
}
