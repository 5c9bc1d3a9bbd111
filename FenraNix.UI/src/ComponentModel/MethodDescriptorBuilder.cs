/*
 * Makes an editable copy of a method descriptor whose invocation can be replaced by assigning
 * InvokeFunc.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.ComponentModel
{
    public class MethodDescriptorBuilder : MemberDescriptorBuilder, IMethodDescriptor
    {
        private Func<object, object[], object> _invokeFunc;

        public Func<object, object[], object> InvokeFunc
        {
            get => _invokeFunc;
            set => _invokeFunc = value ?? throw new ArgumentNullException(nameof(value));
        }
        public IList<IParameterDescriptor> Parameters { get; }

        public MethodDescriptorBuilder(IMethodDescriptor descriptor)
            : base(descriptor)
        {
            // Starts by calling the source descriptor's Invoke; Parameters shares the source's
            // list rather than copying it.
            _invokeFunc = descriptor.Invoke;
            Parameters = descriptor.Parameters;
        }

        public IMethodDescriptor Create()
        {
            if (InvokeFunc == null)
                throw new InvalidOperationException("Can not create method descriptor without getter.");

            // Returns a further builder snapshot that carries the current InvokeFunc and a fresh
            // copy of the attributes.
            return new MethodDescriptorBuilder(this) { InvokeFunc = InvokeFunc };
        }

        public object Invoke(object component, object[] arguments) => InvokeFunc(component, arguments);
    }
}
