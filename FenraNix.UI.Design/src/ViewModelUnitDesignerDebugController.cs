/*
 * Adds a developer command group whose F5 command saves the designer's window layout. After the UI
 * layout state is saved, the designer's state container is written as JSON to a layout resource
 * file. Type names are written in simple assembly form, so the state can be read back with its
 * runtime types.
 */
using System.IO;
using Newtonsoft.Json;
using FenraNix.Utils;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design
{
    internal class ViewModelUnitDesignerDebugController
    {
        private ViewModelUnitDesigner UnitDesigner { get; }


        [UIGroup, UICommandSection(UICommandSection.More), UIOrder(13)]
        public string DevelopersGroup => "Developers";


        public ViewModelUnitDesignerDebugController(ViewModelUnitDesigner unitDesigner)
        {
            this.UnitDesigner = unitDesigner;
        }


        [UIGroup(nameof(DevelopersGroup)), UICommand(UIKey.F5)]
        public IUICommandResult SaveWindowLayout()
        {
            return UICommand
                .Then(UICommand.SaveLayoutState(), () =>
                  {
                      var path = DeveloperResourceUtils.GetLayoutResourceFilePath(typeof(ViewModelUnitDesigner), @"D:\Projects\FenraNix\FenraNix.UI\src\FenraNix.UI.Design\Designers\ViewModelUnitDesignerDebugController.cs");
                      // TypeNameHandling.Auto writes $type only where a value's runtime type
                      // differs from its declared type.
                      var json = JsonConvert.SerializeObject(UnitDesigner.StateContainer, Formatting.None, new JsonSerializerSettings
                      {
                          TypeNameHandling = TypeNameHandling.Auto,
                          TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple
                      });
                      File.WriteAllText(path, json);
                  });
        }
    }
}
