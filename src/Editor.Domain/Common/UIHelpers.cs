using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 鼠标下的元素
    /// </summary>
    public static class GetElementHelper
    {
        /// <summary>
        /// 鼠标下(或其上级中)第一个类型为 T 的元素
        /// </summary>
        public static T GetElementUnderMouse<T>() where T : UIElement
        {
            DependencyObject _element = Mouse.DirectlyOver as DependencyObject;
            while (_element != null && !(_element is T))
            {
                _element = VisualTreeHelper.GetParent(_element);
            }
            return _element as T;
        }
    }

    /// <summary>
    /// 复制/剪切板: 复制或剪切的数据, 粘贴时读取; 打开另一账户时清除
    /// </summary>
    public static class CopyCutPasteHelper
    {
        private static CopyCutPasteModel mModel;

        public static void SetModel(CopyCutPasteModel aModel)
        {
            mModel = aModel;
        }

        public static CopyCutPasteModel GetModel()
        {
            return mModel;
        }

        public static void Clear()
        {
            mModel = null;
        }
    }
}
