// STAND-IN for the PowerPoint host (see README: stubs/PowerPoint). A presentation file is a JSON document:
// {"Format": "...", "Slides": [{"Shapes": [{"Name", "Text", "Rows": [[cell, ...], ...], "ChartCells": {"A1": ...}, "ChartSource"}]}]}
// Slides, shapes, table rows and columns are numbered from 1, as in PowerPoint.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11,
        ppSaveAsPDF = 32
    }

    public class Application
    {
        public Presentations Presentations { get; } = new Presentations();

        public void Quit()
        {
        }
    }

    public class Presentations
    {
        public Presentation Open(string FileName)
        {
            Presentation aPresentation = JsonSerializer.Deserialize<Presentation>(File.ReadAllText(FileName));
            foreach (Slide aSlide in aPresentation.Slides)
            {
                aSlide.Parent = aPresentation.Slides;
            }
            return aPresentation;
        }
    }

    public class Presentation
    {
        private static readonly JsonSerializerOptions mOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        /// <summary>
        /// 保存的格式(ppSaveAsDefault / ppSaveAsPDF)
        /// </summary>
        public string Format { get; set; }

        public Slides Slides { get; set; } = new Slides();

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault)
        {
            Format = FileFormat.ToString();
            File.WriteAllText(FileName, JsonSerializer.Serialize(this, mOptions));
        }

        public void Close()
        {
        }
    }

    public class Slides : List<Slide>
    {
        public new Slide this[int Index]
        {
            get { return base[Index - 1]; }
        }
    }

    public class Slide
    {
        [JsonIgnore]
        internal Slides Parent { get; set; }

        public Shapes Shapes { get; set; } = new Shapes();

        public void Delete()
        {
            Parent.Remove(this);
        }
    }

    public class Shapes : List<Shape>
    {
        public new Shape this[int Index]
        {
            get { return base[Index - 1]; }
        }
    }
}
