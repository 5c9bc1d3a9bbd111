using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.App;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.Utils;
using Allaren.API.DTO;
using Allaren.API.DTO.Media;
using Allaren.Framework;
using TalteZa.Data;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using Attachment = TalteZa.Entities.Attachment;

namespace TalteZa.Modules.Media.Logic
{
    /// <summary>
    /// Manager zarządzania załącznikami.
    /// </summary>
    public static class MediaManager
    {
        /// <summary>
        /// Tworzy nową instancję załącznika, która reprezentuje obiekt wybrany jako załącznik.
        /// </summary>
        /// <param name="ownerId">Id rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="ownerDataType">Typ rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="objectId">ID załącznika.</param>
        /// <param name="objectDataType">Typ załącznika.</param>
        /// <returns>Załącznik.</returns>
        public static Attachment CreateObjectAttachmentEntity(int ownerId, TypDanychRekordu ownerDataType, int objectId, TypDanychRekordu objectDataType)
        {
            return new Attachment
            {
                Name = DateTime.Now.ToString("yyyy-MM-dd"),
                EType = ZalacznikTyp.Obiekt,
                OwnerId = ownerId,
                EOwnerDataType = ownerDataType,
                ObjectId = objectId,
                EObjectDataType = objectDataType
            };
        }

        /// <summary>
        /// Tworzy nową instancję załącznika, która reprezentuje plik.
        /// </summary>
        /// <param name="ownerId">Id rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="ownerDataType">Typ rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="content">Zawartość pliku.</param>
        /// <param name="format">Format pliku.</param>
        /// <returns>Załącznik.</returns>
        public static Attachment CreateFileAttachmentEntity(int ownerId, TypDanychRekordu ownerDataType, string content, string format)
        {
            return new Attachment
            {
                Name = string.Format("{0:yyyy-MM-dd}.{1}", DateTime.Now, format),
                EType = ZalacznikTyp.Plik,
                OwnerId = ownerId,
                EOwnerDataType = ownerDataType,
                Content = content
            };
        }

        /// <summary>
        /// Tworzy nową instancję pliku obiektu, która reprezentuje plik.
        /// </summary>
        /// <param name="ownerId">Id rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="ownerDataType">Typ rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="content">Zawartość pliku.</param>
        /// <param name="format">Format pliku.</param>
        /// <returns>Załącznik.</returns>
        public static ObjectFile CreateObjectFileEntity(int ownerId, TypDanychRekordu ownerDataType, string content, string format)
        {
            return new ObjectFile
            {
                Name = string.Format("{0:yyyy-MM-dd}.{1}", DateTime.Now, format),
                ObjectId = ownerId,
                EObjectDataType = ownerDataType,
                Content = content,
                Extension = Path.GetExtension(format),
                EType = PlikObiektuTyp.U
            };
        }

        /// <summary>
        /// Otwiera zawartość załącznika lub pliku przy pomocy dostępnego w systemie programu (powłoki systemowej).
        /// </summary>
        /// <param name="name">Nazwa pliku.</param>
        /// <param name="base64Content">Zawartość bajtowa pliku zapisana w formacie Base64.</param>
        public static Task Open(string name, string base64Content)
        {
            var data = Convert.FromBase64String(base64Content);
            var fileExtension = name.Split('.').Last();
            var service = AllarenDependencyManager.Get<IMediaService>();
            return service.Open(base64Content, name);
        }

        /// <summary>
        /// Dodaje załącznik (plik) do rekordu podanego jako argumenty ze źródła danych określonego w 
        /// operacji (<see cref="MediaOperationTypes"/>.
        /// </summary>
        /// <param name="id">Id rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="dataType">Typ rekordu, do którego zostanie przypisany załącznik.</param> 
        /// <param name="operation">Operacja określająca źródło pobierania załącznika.</param>
        public static async Task AddAttachmentToEntity(int id, TypDanychRekordu dataType, MediaOperationTypes operation)
        {
            await Media<Attachment>(GetMediaOperationForType(operation), id, dataType,
                CreateFileAttachmentEntity);
        }

        /// <summary>
        /// Dodaje załącznik (plik) do rekordu ze zwiążanego <see cref="IViewModel"/>, wykorzystując źródło danych określone
        /// w operacji <see cref="MediaOperationTypes"/>.
        /// </summary>
        /// <typeparam name="TOwner">Typ wlaściciela załącznika rozpoznawany na podstawie ViewModela.</typeparam>
        /// <param name="vm">ViewModel właściciela załącznika.</param>
        /// <param name="operation">Operacja określająca źródło pobierania załącznika.</param>
        /// <param name="attachmentsListVM">Opcjonalny ViewModel zawierający listę załączników danego rekordu.</param>
        public static void AddAttachmentToEntity<TOwner>(LogicEntityVM<TOwner> vm, MediaOperationTypes operation, ListVM attachmentsListVM = null)
            where TOwner : class, ILogicEntity
        {
            Media<TOwner, Attachment>(GetMediaOperationForType(operation), vm, CreateFileAttachmentEntity, attachmentsListVM);
        }

        /// <summary>
        /// Dodaje plik obiektu do rekordu podanego jako argumenty ze źródła danych określonego w 
        /// operacji (<see cref="MediaOperationTypes"/>.
        /// </summary>
        /// <param name="id">Id rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="dataType">Typ rekordu, do którego zostanie przypisany załącznik.</param>
        /// <param name="operation">Operacja określająca źródło pobierania załącznika.</param> 
        public static async Task AddObjectFileToEntity(int id, TypDanychRekordu dataType, MediaOperationTypes operation)
        {
            await Media<ObjectFile>(GetMediaOperationForType(operation), id, dataType, CreateObjectFileEntity);
        }

        /// <summary>
        /// Dodaje plik obiektu do rekordu ze zwiążanego <see cref="IViewModel"/>, wykorzystując źródło danych określone
        /// w operacji <see cref="MediaOperationTypes"/>.
        /// </summary>
        /// <typeparam name="TOwner">Typ wlaściciela załącznika rozpoznawany na podstawie ViewModela.</typeparam>
        /// <param name="vm">ViewModel właściciela załącznika.</param>     
        /// <param name="operation">Operacja określająca źródło pobierania załącznika.</param>
        /// <param name="attachmentsListVM">Opcjonalny ViewModel zawierający listę załączników danego rekordu.</param>
        public static void AddObjectFileToEntity<TOwner>(LogicEntityVM<TOwner> vm, MediaOperationTypes operation, ListVM attachmentsListVM = null)
            where TOwner : class, ILogicEntity
        {
            Media<TOwner, ObjectFile>(GetMediaOperationForType(operation), vm, CreateObjectFileEntity,
                attachmentsListVM);
        }

        /// <summary>
        /// Zwraca odpowiednia metodę dla typu <see cref="EntityMediaDataTypes"/>
        /// </summary>
        /// <param name="type">Typ załącznika.</param>
        /// <returns>Dostawharcz metody zapewniający załącznki.</returns>
        private static Func<int, TypDanychRekordu, string, string, LogicEntity> GetFileEntityProviderForConnectionType(
            EntityMediaDataTypes type)
        {
            switch (type)
            {
                case EntityMediaDataTypes.Attachment:
                    return (ownerId, ownerDataType, content, name) => CreateFileAttachmentEntity(ownerId, ownerDataType, content, name);
                case EntityMediaDataTypes.ObjectFile:
                    return (ownerId, ownerDataType, content, name) => CreateObjectFileEntity(ownerId, ownerDataType, content, name);
            }

            return (ownerId, ownerDataType, content, name) => CreateFileAttachmentEntity(ownerId, ownerDataType, content, name);
        }

        /// <summary>
        /// Zwraca odpowiednia metodę dla typu <see cref="MediaOperationTypes"/>.
        /// </summary>
        /// <param name="type">Typ operacji.</param>
        /// <returns>Metoda określająca źródło załączanego pliku.</returns>
        private static Func<IPhotoService, Task<MediaInfo>> GetMediaOperationForType(MediaOperationTypes type)
        {
            if (type == MediaOperationTypes.CapturePicture)
            {
                return x => x.CapturePicture();
            }

            if (type == MediaOperationTypes.SelectFile)
            {
                return x => x.SelectFile();
            }

            return x => x.SelectPicture();
        }

        /// <summary>
        /// Wywołuje operację na <see cref="IPhotoService"/>.
        /// </summary>
        /// <param name="pictureAction">Metoda wykonująca kod na <see cref="IPhotoService"/>.</param>
        /// <returns>Multimedium.</returns>
        private static async Task<MediaInfo> Media(Func<IPhotoService, Task<MediaInfo>> pictureAction)
        {
            Guard.ArgumentNotNull(pictureAction, nameof(pictureAction));

            var cancelled = false;
            MediaInfo media = null;
            string base64 = null;
            var photoService = AllarenDependencyManager.Get<IPhotoService>();
            try
            {
                media = await pictureAction(photoService);
                base64 = media?.Base64;
            }
            catch (TaskCanceledException)
            {
                cancelled = true;
            }
            catch (Exception)
            {
                UIManager.ShowMessage(null, DataStateType.Error, "Błąd podczas wyboru załącznika.");
                cancelled = true;
            }

            if (cancelled)
            {
                return null;
            }

            if (media == null || string.IsNullOrEmpty(base64))
            {
                return null;
            }

            return media;
        }

        /// <summary>
        /// Wykonuje operację pozyskania zdjęcia, z określonego źródła, podaną przez pictureAction.
        /// </summary>
        /// <typeparam name="TFileEntity">Typ załącznika.</typeparam>
        /// <param name="pictureAction">Funkcja pozyskująca zdjęcie.</param>
        /// <param name="ownerId">Załącznik będzie dodany do tego rekordu danego typu</param>
        /// <param name="ownerDataType">Typ rekordu.</param>
        /// <param name="createFileEntityProvider">Funkcja tworzące załącznik</param>
        /// <returns>Stworzony załacznik</returns>
        private static async Task Media<TFileEntity>(Func<IPhotoService, Task<MediaInfo>> pictureAction,
            int ownerId, TypDanychRekordu ownerDataType,
            Func<int, TypDanychRekordu, string, string, TFileEntity> createFileEntityProvider)
            where TFileEntity : class, ILogicEntity
        {
            Guard.ArgumentNotNull(pictureAction, nameof(pictureAction));

            var tcs = new TaskCompletionSource<bool>();
            try
            {
                var media = await Media(pictureAction);
                if (!string.IsNullOrEmpty(media?.Base64))
                {
                    var plan = new ExecutionPlan();
                    plan.Steps.Add("Dodawanie pliku", () =>
                    {
                        var file = createFileEntityProvider?.Invoke(ownerId, ownerDataType, media.Base64, media.Name ?? Guid.NewGuid().ToString().Replace("-", "_"));
                        if (file == null)
                        {
                            throw new InvalidOperationException();
                        }

                        file.SetUserChanged(true);

                        var repository = UnitOfWork.Instance.GetRepositoryByEntity(file.GetType()) as Allaren.Data.Repositories.IRepository<TFileEntity>;
                        if (repository == null)
                        {
                            throw new InvalidOperationException();
                        }

                        repository.Upsert(file);
                    });

                    UIManager.ShowProgress(null, FenraNix.UI.UIBackgroundAction.Create(plan),
                        UIActionCallback.Create((bool? x) =>
                        {
                            if (plan.Exception != null)
                            {
                                tcs.TrySetException(plan.Exception);
                                return;
                            }

                            UIManager.ShowMessage(null, DataStateType.OK, "Dodano nowy załącznik");

                            tcs.TrySetResult(true);
                        }));
                }
                else
                {
                    tcs.TrySetResult(false);
                }
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            await tcs.Task;
        }

        /// <summary>
        /// Wykonuje operację pozyskania zdjęcia, z określonego źródła, podaną przez pictureAction.
        /// </summary>
        /// <typeparam name="TOwner">Typ właściciela załącznika rozpoznawany na podstawie ViewModela.</typeparam>
        /// <typeparam name="TFileEntity">Typ załącznika.</typeparam>
        /// <param name="pictureAction">Funkcja pozyskująca zdjęcie.</param>
        /// <param name="vm"><see cref="IViewModel"/> właściciela załącznika.</param>
        /// <param name="fileEntityProvider">Funkcja zwracająca instancję załącznika.</param>
        /// <param name="attachmentsListVM">Opcjonalny ViewModel zawierający listę załączników danego rekordu.</param>
        private static async void Media<TOwner, TFileEntity>(Func<IPhotoService, Task<MediaInfo>> pictureAction,
            LogicEntityVM<TOwner> vm, Func<int, TypDanychRekordu, string, string, TFileEntity> fileEntityProvider, ListVM attachmentsListVM = null)
            where TOwner : class, ILogicEntity
            where TFileEntity : class, ILogicEntity
        {
            try
            {
                Guard.ArgumentNotNull(pictureAction, nameof(pictureAction));    

                var typDanychRekordu = vm.Model.GetDataType();
                var entityName = GetEntityNameByDataType(typDanychRekordu);

                // Określamy ID rekordu
                if (vm.Model.Id == null)
                {
                    try
                    {
                        // Rekord jeszcze niezapisany, zapisztmy
                        vm.Model.SetUserChanged(true);
                        UnitOfWork.Instance.GetRepositoryByEntity<TOwner>().Upsert(vm.Model);
                        UIManager.ShowMessage(null, DataStateType.OK, $"Zapisano dane {entityName}.");
                    }
                    catch (Exception)
                    {
                        UIManager.ShowMessage(null, DataStateType.Error, $"Nie można zapisać danych {entityName}.");
                        return;
                    }
                }

                if (vm.Model.Id == null)
                {
                    throw new Exception($"Zapis {entityName} nie powiódł się");
                }

                try
                {
                    await Media(pictureAction, vm.Model.Id.Value, typDanychRekordu, fileEntityProvider);
                   
                    if(attachmentsListVM!=null)
                        attachmentsListVM.Refresh();
                }
                catch (Exception ex)
                {
                    UIManager.ShowException(null, ex);
                }
            }
            catch (Exception ex)
            {
                UIManager.ShowException(null, ex);
            }
        }
        /// <summary>
        /// Zwraca nazwę encji na podstawie typu danych rekordu.
        /// </summary>
        /// <param name="dataType">Typ danych rekordu.</param>
        /// <returns>Nazwa encji.</returns>
        private static string GetEntityNameByDataType(TypDanychRekordu dataType)
        {
            switch (dataType)
            {
                case TypDanychRekordu.Dokument:
                    return "dokumentu";
                case TypDanychRekordu.Zlecenie:
                    return "zlecenia";
                case TypDanychRekordu.Zdarzenie:
                    return "zdarzenia";
                default:
                    return "rekordu";
            }
        }
    }
}
