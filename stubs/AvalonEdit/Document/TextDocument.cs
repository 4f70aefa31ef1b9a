// STAND-IN for AvalonEdit's TextDocument and DocumentLine: the lines of the editor's TextBox, each with its
// offset and length (line breaks \r\n, \n or \r are not part of a line).
using System.Collections.Generic;
using System.Windows.Controls;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// 编辑器的文本
    /// </summary>
    public class TextDocument
    {
        private readonly TextBox _Box;

        internal TextDocument(TextBox aBox)
        {
            _Box = aBox;
        }

        public string Text
        {
            get { return _Box.Text; }
        }

        /// <summary>
        /// 所有行
        /// </summary>
        public IList<DocumentLine> Lines
        {
            get
            {
                string aText = Text;
                List<DocumentLine> aLines = new List<DocumentLine>();
                int aStart = 0;
                for (int i = 0; i < aText.Length; i++)
                {
                    if (aText[i] != '\r' && aText[i] != '\n')
                    {
                        continue;
                    }
                    aLines.Add(new DocumentLine(aStart, i - aStart));
                    if (aText[i] == '\r' && i + 1 < aText.Length && aText[i + 1] == '\n')
                    {
                        i++;
                    }
                    aStart = i + 1;
                }
                aLines.Add(new DocumentLine(aStart, aText.Length - aStart));
                return aLines;
            }
        }

        public string GetText(int offset, int length)
        {
            return Text.Substring(offset, length);
        }
    }

    /// <summary>
    /// 一行: 起始位置和长度(不含换行)
    /// </summary>
    public class DocumentLine
    {
        internal DocumentLine(int aOffset, int aLength)
        {
            Offset = aOffset;
            Length = aLength;
        }

        public int Offset { get; private set; }

        public int Length { get; private set; }
    }
}
