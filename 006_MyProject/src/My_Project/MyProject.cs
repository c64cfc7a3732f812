/*
 * Hands out one lazily created instance of T for each context kept by the Visual Basic runtime's
 * ContextValue, so code can reach a shared object without building it itself.
 */
namespace Telbebex.InvoicePro.Skins.Sunset.My {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    
    
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "11.0.0.0")]
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    internal sealed class MyProject {
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
        internal sealed class ThreadSafeObjectProvider<T> where T : new() {

            [DebuggerHidden]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ThreadSafeObjectProvider() {
                // Each provider owns its own ContextValue, so two providers of the same T keep
                // separate instances.
                this.m_Context = new Microsoft.VisualBasic.MyServices.Internal.ContextValue<T> ();
            }
            
            private readonly Microsoft.VisualBasic.MyServices.Internal.ContextValue<T> m_Context;
            
            internal T GetInstance {
                [DebuggerHidden]
                get {
                    T obj = this.m_Context.Value;
                    // A null read means nothing is stored yet for this context; the new T is
                    // stored so later reads there return that same object.
                    if ((obj == null)) {
                        obj = new T ();
                        this.m_Context.Value = obj;
                    }
                    return obj;
                }
            }
        }
    }
}
