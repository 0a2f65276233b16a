/*
 * Keeps a bindable list of document headers and refreshes it from the business-logic layer.
 * LoadData clears and refills the same collection instance, so bound views get change
 * notifications instead of a replaced list. Delete goes straight to the data-access layer and
 * leaves the list untouched, so call LoadData afterwards to show the removal.
 */
using System.Collections.ObjectModel;

namespace PricesCheck
{
    public class PsychologicalDocumens
    {
        private PricesCheck.BLL.BusinessLogicLayer _businessLogic;
         private DataAccess _dataAccess;

        public ObservableCollection<Psychological> PsychologicalDocumenList { get; set; }


        public PsychologicalDocumens()
        {
            _businessLogic = new PricesCheck.BLL.BusinessLogicLayer();
            _dataAccess = new DataAccess();
            PsychologicalDocumenList = new ObservableCollection<Psychological>();
           
        }

        public void Delete(int id)
        {
            _dataAccess.DeletePsychologicalDocument(id);
        }

        public void LoadData()
        {
            var documents = _businessLogic.GetPsychologicalDocuments();

            // Clearing first keeps repeated LoadData calls from duplicating entries.
            PsychologicalDocumenList.Clear();
            foreach (var document in documents)
            {
                PsychologicalDocumenList.Add(document);
            }
        }


        public void Clear()
        {
            PsychologicalDocumenList.Clear();
        }
    }
}
