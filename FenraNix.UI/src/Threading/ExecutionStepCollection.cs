/*
 * Holds the ordered step list of an ExecutionPlan and offers factory overloads. Delegates are
 * wrapped in ActionExecutionStep, and fixed or dynamic plans are wrapped in ChildExecutionStep.
 * Each new step is appended and returned. The base class is given accessors for each step's Plan,
 * so adding or removing a step relinks it to the owner. The overloads that take a collection build
 * one iterating action, which reports item-level progress before running each item.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.Collections.ObjectModel;
using FenraNix.Utils;

namespace FenraNix.UI.Threading;

public class ExecutionStepCollection : OwnerListCollection<ExecutionPlan, ExecutionStep>
{
    /// <summary>
    /// The list reports itself read-only whenever the owning plan is in progress.
    /// </summary>
    public override bool IsReadOnly => Owner.InProgress;

    /// <summary>
    /// These accessors let the base class read and assign ExecutionStep.Plan as steps enter or
    /// leave the collection.
    /// </summary>
    internal ExecutionStepCollection(ExecutionPlan owner) : base(owner, x => x.Plan!, (x, v) => x.Plan = v)
    {
    }

    /// <summary>
    /// Each overload fixes one delegate shape that ActionExecutionStep.ExecuteCore recognises. A
    /// lambda therefore gets compiled to exactly that type and never reaches the
    /// NotSupportedException branch.
    /// </summary>
    public ExecutionStep Add(string title, Action action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<CancellationToken> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<ProgressDelegate> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<ProgressDelegate, CancellationToken> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<DataProgressDelegate> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<DataProgressDelegate, CancellationToken> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<IterateProgressDelegate> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<IterateProgressDelegate, CancellationToken> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<IterateDataProgressDelegate> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep Add(string title, Action<IterateDataProgressDelegate, CancellationToken> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    /// <summary>
    /// Every step created here gets its own fresh options object when none is passed. The title is
    /// passed through unchecked.
    /// </summary>
    internal ExecutionStep AddAction(string? title, Delegate method, ExecutionStepOptions? options)
    {
        var es = new ActionExecutionStep(title!, method, options ?? new ExecutionStepOptions());
        Add(es);
        return es;
    }

    /// <summary>
    /// These are the Task-returning shapes, which ExecuteCore awaits. An async lambda given here
    /// becomes a Func returning Task instead of an Action.
    /// </summary>
    public ExecutionStep AddAsync(string title, Func<Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<CancellationToken, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<ProgressDelegate, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<ProgressDelegate, CancellationToken, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<DataProgressDelegate, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<DataProgressDelegate, CancellationToken, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<IterateProgressDelegate, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<IterateProgressDelegate, CancellationToken, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<IterateDataProgressDelegate, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }
    public ExecutionStep AddAsync(string title, Func<IterateDataProgressDelegate, CancellationToken, Task> action, ExecutionStepOptions? options = null)
    {
        return AddAction(title, action, options);
    }

    /// <summary>
    /// Adapts a token-less per-item action by ignoring the token.
    /// </summary>
    public ExecutionStep Add<T>(string title, ICollection<T> collection, Action<T> action, Func<T, object?>? userStateDelegate = null, ExecutionStepOptions? options = null)
    {
        return Add(title, collection, (T x, CancellationToken _) => action(x), userStateDelegate, options);
    }
    /// <summary>
    /// The count is read once before the loop. Cancellation is checked before each item, and
    /// progress is reported before the item runs. For example, 4 items report 0, 25, 50 and 75
    /// percent and never 100. The user state defaults to the item itself.
    /// </summary>
    public ExecutionStep Add<T>(string title, ICollection<T> collection, Action<T, CancellationToken> action, Func<T, object?>? userStateDelegate = null, ExecutionStepOptions? options = null)
    {
        return AddAction(title, new Action<IterateProgressDelegate, CancellationToken>((progressDelagate, token) =>
        {
            var index = 0;
            var count = collection.Count;
            foreach (var item in collection)
            {
                token.ThrowIfCancellationRequested();

                var userState = userStateDelegate != null ? userStateDelegate(item) : item;
                progressDelagate!(userState, count, index);

                action(item, token);

                index++;
            }
        }), options);
    }
    public ExecutionStep Add<T>(string title, ICollection<T> collection, Action<T, DataProgressDelegate> action, Func<T, object?>? userStateDelegate = null, ExecutionStepOptions? options = null)
    {
        // Adapts a token-less per-item action by discarding the token.
        return Add(title, collection, (x, del, _) => action(x, del), userStateDelegate, options);
    }
    /// <summary>
    /// Each item gets its own DataProgressDelegate, which adds the item's index and the count. Byte
    /// progress within item i therefore blends into the overall percentage through
    /// IterateDataProgressChangedEventArgs.
    /// </summary>
    public ExecutionStep Add<T>(string title, ICollection<T> collection, Action<T, DataProgressDelegate, CancellationToken> action, Func<T, object?>? userStateDelegate = null, ExecutionStepOptions? options = null)
    {
        return AddAction(title, new Action<IterateDataProgressDelegate, CancellationToken>((progressDelegate, token) =>
        {
            var i = 0;
            var count = collection.Count;
            foreach (var item in collection)
            {
                token.ThrowIfCancellationRequested();

                var userState = userStateDelegate != null ? userStateDelegate(item) : item;
                // The counter is copied per item so that each closure captures its own index.
                // Capturing i directly would let a callback invoked later see the shared,
                // already-incremented counter.
                var index = i;
                action(item, (totalBytes, processedBytes) => progressDelegate!(userState, count, index, totalBytes, processedBytes), token);
                i++;
            }

        }), options);
    }

    /// <summary>
    /// The ChildExecutionStep constructor links the plan's ParentStep to the new step.
    /// </summary>
    public ExecutionStep Add(string title, ExecutionPlan plan, ExecutionStepOptions? options = null)
    {
        var se = new ChildExecutionStep(title, plan, options ?? new ExecutionStepOptions());
        Add(se);
        return se;
    }
    /// <summary>
    /// The provider is called anew on every execution, and each run gets a freshly built plan.
    /// </summary>
    public ExecutionStep AddDynamic(string title, Func<ExecutionPlan> planProvider, ExecutionStepOptions? options = null)
    {
        var se = new ChildExecutionStep(title, planProvider, options ?? new ExecutionStepOptions());
        Add(se);
        return se;
    }
    public ExecutionStep AddDynamic(string title, Func<CancellationToken, ExecutionPlan> planProvider, ExecutionStepOptions? options = null)
    {
        var se = new ChildExecutionStep(title, planProvider, options ?? new ExecutionStepOptions());
        Add(se);
        return se;
    }
}
