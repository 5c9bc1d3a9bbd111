using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ELMEVEX;
using ELMEVEX.Utils;
using TalteZa.Modules.Articles;
using TalteZa.Modules.ApplicationShortcuts.LinkControllers;
using TalteZa.Modules.CRM.Clients;
using TalteZa.Modules.CRM.ClientPeople;
using TalteZa.Modules.CRM.Events;
using TalteZa.Modules.CRM.PhoneNumbers;
using TalteZa.Modules.CRM.EmailAddresses;
using TalteZa.Modules.Documents;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Media;
using TalteZa.Modules.Orders;
using TalteZa.Modules.Chat;
using Allaren.Logic;
using Allaren.Utils;
using VendoDocumentType = Vendo.API.DTO.DocumentType;
using Vendo.API.DTO;

namespace TalteZa.Logic {
  public class MainApplicationLinkResolver: ApplicationLinkResolver {
    /// <summary>
    /// One registered route: the controller instance and the method that a matching link invokes.
    /// </summary>
    private class LinkInfo {
      public object Controller { get; set; }
      public MethodInfo Method { get; set; }

      public string BaseUrl { get; set; }
    }
    /// <summary>
    /// Builds objects from query keys. Each key becomes a chain of dependencies, one per dotted
    /// segment or index, so nested properties and array items can find their values by path and
    /// depth.
    /// </summary>
    private class UriObjectMapper {
      /// <summary>
      /// Level is the depth in the key's chain, Path is the lowercase path up to that depth, and
      /// Index is the array index when this step is a bracket.
      /// </summary>
      private class UriObjectDependency {
        internal int Level { get; }
        internal int? Index { get; }
        internal string Path { get; }
        public UriObjectDependency( int level, string path = null, int? index = null ) {
          Level = level;
          Path = path;
          Index = index;
        }
      }
      private class UriArgument {
        internal IList<UriObjectDependency> Dependencies { get; }
        internal string Value { get; }
        public UriArgument( IList<UriObjectDependency> dependency, string value ) {
          Dependencies = dependency;
          Value = value;
        }
      }
      /// <summary>
      /// RexBrackets splits a segment at bracketed digits, such as b[2] into b and an empty part;
      /// RexSearchBracket captures the bracket's content after a given path.
      /// </summary>
      private const string RexBrackets = @"\[\d*\]";
      private const string RexSearchBracket = @"\[([^\]]+)\]";
      /// <summary>
      /// One entry per query key; GetSinglePropertyValue removes an entry once its value is used,
      /// so no value is bound twice.
      /// </summary>
      List<UriArgument> m_arguments;
      public UriObjectMapper( HttpValueCollection nameValues ) {
        m_arguments = new List<UriArgument>();
        foreach ( var name in nameValues.AllKeys ) {
          UriObjectDependency depend = null;
          List<UriObjectDependency> dependencies = new List<UriObjectDependency>();
          foreach ( var item in name.Split( '.' ) ) {
            foreach ( var sub in Regex.Split( item, RexBrackets ) ) {
              int? index = null;
              // An empty part marks an index: the regex finds the bracket after the current path
              // in the full key and reads its number. For a.b[2].c the chain is a (0), a.b (1),
              // a.b[2] (2, index 2), a.b[2].c (3).
              if ( string.IsNullOrEmpty( sub ) ) {
                var rex = new Regex( depend != null ? $"{Regex.Escape( depend.Path )}{RexSearchBracket}" : RexSearchBracket );
                var match = rex.Match( name );
                DataHelper.TryChangeType( match.Groups[1].Value, out index );
              }
              var path = "";
              if ( depend != null ) {
                path = depend.Path;
                if ( index.HasValue ) {
                  path += $"[{index.Value}]";
                }
                if ( !string.IsNullOrEmpty( sub ) ) {
                  path += "." + sub.ToLower();
                }
              } else {
                path = sub.ToLower();
                if ( index.HasValue ) {
                  path += $"[{index.Value}]";
                }
              }
              depend = new UriObjectDependency( depend != null ? depend.Level + 1 : 0, path, index );
              dependencies.Add( depend );
            }
          }
          m_arguments.Add( new UriArgument( dependencies, nameValues[name] ) );
        }
      }
      public object Get( Type type, string prefix = null ) {
        if ( !type.GetTypeInfo().IsClass ||
             type == typeof( string ) ) {
          // Simple types read the argument whose key is a single step with path equal to prefix. A
          // missing argument gives null for string and the default value otherwise, and so does a
          // failed conversion.
          var uriArg = m_arguments.FirstOrDefault( x => x.Dependencies.Count == 1 && x.Dependencies[0].Path == prefix );
          if ( uriArg == null ) {
            if ( type == typeof( string ) ) {
              return null;
            }
            return Activator.CreateInstance( type );
          }
          object value = GetSinglePropertyValue( type, uriArg );
          if ( !DataHelper.TryChangeType( value, type, out object ret ) ) {
            return Activator.CreateInstance( type );
          }
          return ret;
        }
        var dependency = !string.IsNullOrEmpty( prefix ) ? new UriObjectDependency( 0, prefix ) : null;
        var instance = GetObject( type, dependency );
        return instance;
      }
      /// <summary>
      /// Returns null for a type without a public parameterless constructor. It also returns null
      /// when no property received a value, because the instance is created only on the first
      /// assignment.
      /// </summary>
      private object GetObject( Type type, UriObjectDependency parent = null ) {
        ////Not supported ENUM, ARRAY by default
        if ( type.GetTypeInfo().DeclaredConstructors.FirstOrDefault( x => x.GetParameters().Length == 0 && x.IsPublic ) == null ) {
          return null;
        }
        object newInstance = null;
        Func<object> instance = () => {
          if ( newInstance == null ) {
            newInstance = Activator.CreateInstance( type );
          }
          return newInstance;
        };
        foreach ( var property in type.GetRuntimeProperties() ) {
          if ( property.CanWrite ) {
            // A property matches an argument whose dependency at this depth has the same path; for
            // example, parent path client and property Name give level 1 and path client.name.
            int level = parent != null ? parent.Level + 1 : 0;
            string path = parent != null ? parent.Path + "." + property.Name.ToLower() : property.Name.ToLower();
            var argument = m_arguments.FirstOrDefault( x => x.Dependencies.Count - 1 >= level && x.Dependencies[level].Path == path );
            if ( argument != null ) {
              if ( !property.PropertyType.GetTypeInfo().IsClass ||
                   property.PropertyType == typeof( string ) ) {
                object value = GetSinglePropertyValue( property.PropertyType, argument );
                SetValue( instance, property, value );
              } else {
                var dependency = argument.Dependencies[level];
                object value = GetComplexPropertyValue( property.PropertyType, dependency );
                SetValue( instance, property, value );
              }
            }
          }
        }
        return newInstance;
      }
      private object GetSinglePropertyValue( Type type, UriArgument argument ) {
        // Enums match by name, ignoring case, then by the text of the underlying number. For enum
        // {A=1, B=2}, "b" and "2" both give B, while "x" gives the zero value and leaves the
        // argument in place.
        if ( type.GetTypeInfo().IsEnum ) {
          var all = Enum.GetValues( type );
          for ( int i = 0; i < all.Length; i++ ) {
            var obj = all.GetValue( i );
            if ( argument.Value.ToLower() == obj.ToString().ToLower() ) {
              m_arguments.Remove( argument );
              return obj;
            }
          }
          for ( int i = 0; i < all.Length; i++ ) {
            var obj = all.GetValue( i );
            if ( argument.Value.ToLower() == Convert.ChangeType( obj, Enum.GetUnderlyingType( type ) ).ToString() ) {
              m_arguments.Remove( argument );
              return obj;
            }
          }
          return Activator.CreateInstance( type );
        } else {
          m_arguments.Remove( argument );
          return argument.Value;
        }
      }
      private object GetComplexPropertyValue( Type type, UriObjectDependency parent ) {
        // Generic types, and types whose base type is generic, stay unset.
        if ( type.GetTypeInfo().IsGenericType ||
             type.GetTypeInfo().BaseType.GetTypeInfo().IsGenericType ) {
          //Generic types are not supported
          return null;
        }
        if ( type.IsArray ) {
          var arrayValues = GetArrayPropertyValues( type.GetElementType(), parent );
          if ( arrayValues?.Length <= 0 ) {
            return null;
          }
          return arrayValues;
        } else {
          return GetObject( type, parent );
        }
      }
      private Array GetArrayPropertyValues( Type type, UriObjectDependency parent ) {
        // Copied to a list so that removals from m_arguments during the loop do not disturb it.
        var arguments = m_arguments.Where( x => x.Dependencies.Any( y => y.Path == parent.Path ) ).Where( x => x != null ).ToList();
        if ( arguments.Count == 0 ) {
          return null;
        }
        Array newArray = null;
        Func<Array> array = () => {
          if ( newArray == null ) {
            // The length covers both the argument count and the largest index plus one;
            // tags[0]=a&tags[3]=b for a string[] gives length 4: a, null, null, b.
            newArray = Array.CreateInstance( type, Math.Max( arguments.Count,
              arguments.Max( x => x.Dependencies.FirstOrDefault( y => y.Level == parent.Level + 1 )?.Index ?? -1 ) + 1 ) );
          }
          return newArray;
        };
        foreach ( var argument in arguments ) {
          var curDepend = argument.Dependencies.FirstOrDefault( x => x.Level == parent.Level + 1 );
          if ( !type.GetTypeInfo().IsClass ||
               type == typeof( string ) ) {
            var value = GetSinglePropertyValue( type, argument );
            if ( value != null ) {
              if ( curDepend?.Index != null ) {
                array().SetValue( value, curDepend.Index.Value );
              }
            }
          } else {
            var value = curDepend != null ? GetObject( type, curDepend ) : null;
            if ( value != null ) {
              if ( curDepend.Index.HasValue ) {
                array().SetValue( value, curDepend.Index.Value );
              }
            }
          }
        }
        return newArray;
      }
      private void SetValue( Func<object> instance, PropertyInfo property, object value ) {
        if ( value == null ) {
          return;
        }
        // A value that fails conversion to the property's type leaves the property unset; a
        // successful conversion also creates the instance if needed.
        if ( DataHelper.TryChangeType( value, property.PropertyType, out object val ) ) {
          property.SetValue( instance(), val );
        }
      }
    }
    [LinkController( "/tid" )]
    private class TidLinkController : ILinkController {
      public void Show( int type, int id ) {
        // A type number with no TypDanychRekordu value throws NotSupportedException instead of
        // opening a card.
        if( !DataHelper.TryChangeType( type, out TypDanychRekordu tid ) ) {
          throw new NotSupportedException("Ten rodzaj obiektu VENDO nie jest wspierany w TalteZa." );
        }
        CardManager.ShowCard( tid, id );
      }
    }
    IDictionary<string, LinkInfo> m_actions = new Dictionary<string, LinkInfo>();
    public MainApplicationLinkResolver() {
      RefreshLinkInfos();
    }
    protected override Action ResolveCore( Uri url ) {
      // The rewrite must run before the scheme check, or vendo links would be rejected.
      TryMapVendoTidLink( ref url );
      if ( url.Scheme != "talteza" ) {
        return null;
      }
      LinkInfo info = null;
      lock ( m_actions ) {
        string path = $"/{url.Host}"+url.AbsolutePath.ToLower();
        info = m_actions.TryGetValueDefault( path, null );
        if ( info == null ) {
          return null;
        }
      }
      var nameValues = HttpUtility.ParseQueryString( url.Query );
      var parameters = info.Method.GetParameters();
      object[] margs = new object[parameters.Length];

      var builder = new UriObjectMapper( nameValues );
      // A single class parameter with a public parameterless constructor is filled from all query
      // keys by UriObjectMapper; the result is null if none of its properties got a value.
      if ( parameters.Length == 1 &&
           parameters[0].ParameterType.GetTypeInfo().IsClass &&
           parameters[0].ParameterType != typeof( string ) && 
           parameters[0].ParameterType.GetTypeInfo().DeclaredConstructors.FirstOrDefault( x => x.GetParameters().Length == 0 && x.IsPublic ) != null ) {
        var type = parameters[0].ParameterType;
        margs[0] = builder.Get( type );
      } else {
        for ( int i = 0; i < parameters.Length; i++ ) {
          string name = parameters[i].Name.ToLower();
          string paramValue = null;
          paramValue = nameValues.GetValues( name.ToLower() ).FirstOrDefault();
          // A value that fails to convert becomes null, which reflection passes as the default for
          // a value-type parameter.
          margs[i] = DataHelper.TryChangeTypeDefault( paramValue, parameters[i].ParameterType, null );
        }
      }
      // The method runs only when the caller invokes the action; any exception it throws arrives
      // wrapped in TargetInvocationException.
      return () => {
        info.Method.Invoke( info.Controller, margs );
      };
    }

    private void RefreshLinkInfos() {
      // Held while rebuilding so that ResolveCore never reads a half-filled map.
      lock ( m_actions ) {
        m_actions.Clear();
        var all = new List<ILinkController> {
          new ClientsLinkController(),
          new ClientPeopleLinkController(),
          new EventsLinkController(),
          new PhoneNumbersLinkController(),
          new EmailAddressesLinkController(),
          new DocumentsLinkController(),
          new DocumentPositionsLinkController(),
          new ArticlesLinkController(),
          new AttachmentLinkController(),
          new OrdersLinkController(),
          new ChatLinkController(),
          new TidLinkController(),
          new ShortcutsLinkController(),
          new CreateEntityShortcutsLinkController()
        };
        foreach ( var item in all ) {
          RegisterLinkController( item );
        }
      }
    }
    /// <summary>
    /// Adds LinkController into link storage which can be used when trying to resolve link.
    /// </summary>
    /// <param name="controller">LinkController instance.</param>
    /// <returns>True if is registered, false if not valid link controller.</returns>
    private bool RegisterLinkController( object controller ) {
      Guard.ArgumentNotNull( controller, nameof( controller ) );
      var controllerType = controller.GetType();
      LinkControllerAttribute controllerInfo = controllerType.GetTypeInfo().GetCustomAttribute<LinkControllerAttribute>( true );
      if ( controllerInfo == null ) {
        //Class is not Controller and doesn't contain any addresses.
        return false;
      }
      // GetRuntimeMethods also yields non-public and inherited methods and property accessors;
      // each one that is not generic, abstract or declared by object becomes a route.
      foreach ( var method in controllerType.GetRuntimeMethods() ) {
        if ( method.IsGenericMethod ||
             method.IsAbstract ||
             method.DeclaringType == typeof( object ) ) {
          continue;
        }
        // For attribute address /tid and method Show the route is /tid/show; TrimEnd stops a
        // trailing slash in the attribute from doubling.
        string address = ( controllerInfo.Address.TrimEnd( '/' ) + "/" + method.Name ).ToLower();
        var linkInfo = new LinkInfo {
          Controller = controller,
          Method = method,
          BaseUrl = address
        };
        // Dictionary.Add throws on a repeated route, so two methods with one name, compared in
        // lowercase, cannot be registered under the same address.
        m_actions.Add( address, linkInfo );
      }
      return true;
    }

    private static bool TryMapVendoTidLink( ref Uri url ) {
      if ( url.Scheme == "vendo" && url.Host == "tid" && url.AbsolutePath.Contains( ":" ) ) {
        var splitted = url.AbsolutePath.ToLower().TrimStart('/').Split( ':' );
        if ( splitted.Length == 2 &&
            DataHelper.TryParse<int>( splitted[0], out int type ) &&
            DataHelper.TryParse<int>( splitted[1], out int typeId ) ) {
          url = new Uri($"talteza://tid/show?type={type}&id={typeId}");
          return true;
        }
      }
      return false;
    }
  }
}
