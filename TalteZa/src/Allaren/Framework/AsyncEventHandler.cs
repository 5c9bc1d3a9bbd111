/*
 * An event handler shape that returns a Task, so whoever raises the event can await its handlers.
 */
using System.Threading.Tasks;

namespace Allaren.Framework
{
    public delegate Task AsyncEventHandler<in TEventArgs>(object sender, TEventArgs e);
}
