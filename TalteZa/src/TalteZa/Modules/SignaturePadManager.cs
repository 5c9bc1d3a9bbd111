/*
 * Captures a signature on a pad dialog and stores it as a PNG object file owned by a logic entity.
 * Before the new file is upserted, an existing signature file on the same owner is deleted.
 * Signature files are recognised only by their name, built from the local time as podpis_, an
 * eight-digit date, an underscore, a four-digit time and .png. IsSignatureFileName reverses that
 * scheme and parses the date back. The storage work runs inside a progress window, and the success
 * message and model refresh follow it.
 */
using System;
using System.Threading.Tasks;
using ELMEVEX.Data;
using ELMEVEX.UI;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Media;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Xamarin.Forms;
using System.IO;

namespace TalteZa.Modules
{
    public static class SignaturePadManager
    {
        public static async Task AddSignatureToObject<T>(LogicEntityVM<T> vm) where T : class, ILogicEntity
        {
            var padVM = await VendoUIManager.ShowDialogAsync<SignaturePadVM>(new SignaturePadVM());
            // padVM may be null, so a null dialog result and an empty signature both skip saving.
            var signatureBase64 = padVM?.SignatureBase64;

            if (!string.IsNullOrEmpty(signatureBase64))
            {
                VendoUIManager.ShowProgressWindow(vm, "Dodawanie pliku podpisu", () =>
                    {
                        // Only the first file whose name matches is deleted because of the break,
                        // so any further signature files on the owner stay.
                        foreach (var file in UnitOfWork.Instance.ObjectFileRepository.GetObjectFileListByOwner(vm.Model.GetDataType(), vm.Model.Id.Value))
                        {
                            if (IsSignatureFileName(file.Name))
                            {
                                // The delete is issued with an entity that carries only the Id.
                                UnitOfWork.Instance.ObjectFileRepository.Delete(new Entities.ObjectFile() {Id = file.Id});
                                break;
                            }
                        }

                        UnitOfWork.Instance.ObjectFileRepository.Upsert(CreateSignatureFileEntity(signatureBase64, vm.Model.GetDataType(), vm.Model.Id.Value));
                    }
                    , () => {
                        UIManager.ShowMessage(vm, DataStateType.Success, "Dodano podpis");
                        vm.RefreshModel();
                    });
            }
        }

        public static Entities.ObjectFile CreateSignatureFileEntity(string signatureBase64, TypDanychRekordu objectDataType, int objectId)
        {
            var file = new Entities.ObjectFile()
                {
                    EObjectDataType = objectDataType,
                    EType = PlikObiektuTyp.Foto,
                    Extension = "png",
                    ObjectId = objectId,
                    Content = signatureBase64,
                    Description = "Podpis obiektu",
                    Name = GenerateSignatureFileName()
                }
                ;

            file.SetUserChanged(true);
            return file;
        }

        public static string GenerateSignatureFileName()
        {
            // The year is used unpadded and the other parts are padded to two digits, so with a
            // four-digit year every name is 24 characters: 7 for the prefix, 8 for the date, 1
            // underscore, 4 for the time and 4 for the extension.
            return $"podpis_{DateTime.Now.Year}{DateTime.Now.Month.ToString().PadLeft(2, '0')}{DateTime.Now.Day.ToString().PadLeft(2, '0')}_{DateTime.Now.Hour.ToString().PadLeft(2, '0')}{DateTime.Now.Minute.ToString().PadLeft(2, '0')}.png";
        }

        public static bool IsSignatureFileName(string fileName)
        {
            DateTime date;
            return IsSignatureFileName(fileName, out date);
        }

        public static bool IsSignatureFileName(string fileName, out DateTime date)
        {
            // Every early return leaves date at MinValue.
            date = DateTime.MinValue;

            // The length is compared with a freshly generated name, which is 24 characters while
            // the year has four digits.
            if (fileName.Length != GenerateSignatureFileName().Length)
            {
                return false;
            }

            if (Path.GetExtension(fileName) != ".png")
            {
                return false;
            }

            var parts = Path.GetFileNameWithoutExtension(fileName).Split('_');

            if (parts.Length != 3)
            {
                return false;
            }

            if (parts[0] != "podpis")
            {
                return false;
            }

            // A name split into the parts podpis, an eight-character date and a four-character
            // time passes this check.
            if (parts[1].Length != 8 || parts[2].Length != 4)
            {
                return false;
            }

            // The insert at index 6 runs before the insert at index 4 so the first dash does not
            // shift the second position, turning yyyyMMdd into yyyy-MM-dd, and HHmm becomes HH:mm.
            parts[1] = parts[1].Insert(6, "-");
            parts[1] = parts[1].Insert(4, "-");
            parts[2] = parts[2].Insert(2, ":");

            // The parser receives the string in the form yyyy-MM-dd HH:mm, and a failed parse
            // rejects the name.
            if (!DataHelper.TryParse(parts[1] + " " + parts[2], out date))
            {
                return false;
            }

            return true;
        }
    }
}
