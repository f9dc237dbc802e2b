/*
 * Declares a data-only class of public fields with no methods or validation, so each field keeps
 * its type's default until assigned.
 */
namespace LordeLor
{
    public class CondizioneRicerca
    {
        public int numero;
        public string nome;
        public string breve;
        public string descrizione;
        public string tipo;
        public int magazzino;
        public int esteso;
        public int upper;
        public int help;
        public string valore;
        public bool stampa;
    }
}
