using System.ComponentModel;
using Xamarin.Forms;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The app's pages run on Xamarin.Forms without a device: Forms.Init of the Android stand-in must let an Application
    // and a page be created and a binding follow its source.
    public class FormsInitTests
    {
        private class Model : INotifyPropertyChanged
        {
            private string m_name;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Name
            {
                get { return m_name; }
                set { m_name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
            }
        }

        [Fact]
        public void FormsInit_LetsAnApplicationShowAPageWhoseBindingFollowsTheModel()
        {
            Forms.Init(global::Android.App.Application.Context, null);

            var model = new Model { Name = "first" };
            var label = new Label();
            label.SetBinding(Label.TextProperty, nameof(Model.Name));
            var app = new Application { MainPage = new ContentPage { Content = label, BindingContext = model } };
            model.Name = "second";

            Assert.Same(app, Application.Current);
            Assert.Equal("Android", Xamarin.Forms.Device.RuntimePlatform);
            Assert.Equal("second", label.Text);
        }
    }
}
