using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Networking;

#region Classes -> These are just for xml file structure

[XmlRootAttribute("Episode")]
public class XMLEpisode
{
    [XmlElementAttribute("version")]
    public int Version { get; set; }

    [XmlElementAttribute("paths")]
    public XMLPathClass EpisodePath { get; set; }

    [XmlElementAttribute("decisions")]
    public XMLDecisionClass EpisodeDecisions { get; set; }

}

public class XMLPathClass
{
    [XmlElementAttribute("path")]
    public List<XMLEpisodePaths> Paths { get; set; }
}

public class XMLDecisionClass
{
    [XmlElementAttribute("decision")]
    public List<XMLDecisions> Decisions { get; set; }
}

public class XMLEpisodePaths
{
    [XmlAttributeAttribute("id")]
    public int PathID { get; set; }

    [XmlAttributeAttribute("name")]
    public string PathName { get; set; }

    [XmlElementAttribute("iteration")]
    public List<XMLIterations> Iterations { get; set; }

}

public class XMLIterations
{
    [XmlAttributeAttribute("id")]
    public int IterationID { get; set; }

    [XmlAttributeAttribute("animation")]
    public string AnimationID { get; set; }

    [XmlAttributeAttribute("background")]
    public string BackgroundID { get; set; }

    [XmlAttributeAttribute("characterID")]
    public int CharacterID { get; set; }

    [XmlAttributeAttribute("state")]
    public string StateID { get; set; }

    [XmlAttributeAttribute("textSR")]
    public string TextSR { get; set; }

    [XmlAttributeAttribute("textEN")]
    public string TextEN { get; set; }
}

public class XMLDecisions // na ovaj nacin ucitavam u memoriju odgovore igraca i odabir putanje nakon pitanja
{
    [XmlAttributeAttribute("id")]
    public int DecisionID { get; set; }

    [XmlElementAttribute("currentPath")]
    public int CurrentPath { get; set; } // odakle treba biti odgovor, odnosno pitanje

    [XmlElementAttribute("currentIteration")]
    public int CurrentIteration { get; set; } // sadrzaj - tekst i pozadina koji ce se ponoviti opet ukoliko se ne izabere odgovor

    [XmlElementAttribute("possiblePaths")]
    public string PathsData { get; set; } // koje putanje se mogu odabrati, nakon izabranog odgovora

    [XmlElementAttribute("headingsSR")]
    public string HeadingsDataSR { get; set; }

    [XmlElementAttribute("headingsEN")]
    public string HeadingsDataEN { get; set; }

    [XmlElementAttribute("followingIteration")]
    public string IterationData { get; set; } // sadrzaj nakon izabranog odgovora

}



#endregion

public class XMLManager : MonoBehaviour
{

    public static XMLManager instance;


    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        SaveLoadData.Load(); // ucitavaju se podatci sa memorije

        if (DataStorage.instance.episode_List.Count < Constants.EPISODE_NUMBER) // broj epizoda u igri == broj epizoda unutar kolicine epizoda, u suprotnom
        {                                                                       // ucitava se lista, ukoliko nije u memoriji vec pripremljena recimo
            for (int i = 0; i < Constants.EPISODE_NUMBER; i++)
            {
                if (!DataStorage.instance.episode_List.Exists(ep => ep.episode_ID == i + 1))
                {
                    DataStorage.instance.episode_List.Add(new Episodes(i + 1, 0));
                }
            }
        }

        for (int i = 0; i < DataStorage.instance.episode_List.Count; i++)
        {
            Episodes episode = DataStorage.instance.episode_List[i];
            if (!episode.episode_Locked) // provjeravam verziju, koje su prethodno pripremljene u desktopu, epizoda po epizoda, 
            {                            // jer pod adroidom ne mogu da dobijem tacan databath do foldera, vec sam samo 
                                         // inicijalne putanje (StartingAssets itd)
                StartCoroutine(ParseXmlForCurrentEpisode(episode));
            }
        }
    }

    public IEnumerator ParseXmlForCurrentEpisode(Episodes episode) // za azuriranje verzije episode u DataStorage klasi, ukoliko ima razlike
    {                                                                // data storage klasa sadrzi samo trajne podatke()
        string filePath = Path.Combine(Application.streamingAssetsPath + "/", Constants.EPISODE_PATH + episode.episode_ID + Constants.XML_EXTENSION);
        string dataAsXml;

        if (filePath.Contains("://") || filePath.Contains(":///"))
        {
            using UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            dataAsXml = www.downloadHandler.text;
        }
        else
        {
            dataAsXml = File.ReadAllText(filePath);
        }

        System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(dataAsXml);
        var ver = xmlDocument.GetElementsByTagName(Constants.XML_VERSION);
        if (episode.episode_Version < int.Parse(ver[0].InnerText))
        {
            episode.episode_Version = int.Parse(ver[0].InnerText);
            StartCoroutine(ParseXMLFile(episode.episode_ID, episode)); // ukoliko ima promjene, parsiram cijelu xml datoteku
            // unutar epizode, i update u DataStorage
        }
    }

    public IEnumerator ParseXMLFile(int episodeID, Episodes currEpisode) // parsiranje xml fajla
    {
        string filePath = Path.Combine(Application.streamingAssetsPath + "/", Constants.EPISODE_PATH + episodeID + Constants.XML_EXTENSION);
        byte[] dataAsXml;

        if (filePath.Contains("://") || filePath.Contains(":///"))
        {
            using UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            dataAsXml = www.downloadHandler.data;
        }
        else
        {
            dataAsXml = File.ReadAllBytes(filePath);
        }

        XMLEpisode episode = new XmlSerializerHelper<XMLEpisode>().BytesToObject(dataAsXml);
        XmlMapper(currEpisode, episode); // mapiranje u objekte koji se koriste u samoj igri
    }

    private void XmlMapper(Episodes episode, XMLEpisode xmlEpisode)
    {
        episode.path_List.Clear();
        episode.decision_List.Clear();
        for (int i = 0; i < xmlEpisode.EpisodePath.Paths.Count; i++)
        {
            episode.path_List.Add(new Paths(xmlEpisode.EpisodePath.Paths[i].PathID, xmlEpisode.EpisodePath.Paths[i].PathName));
            for (int j = 0; j < xmlEpisode.EpisodePath.Paths[i].Iterations.Count; j++)
            {
                XMLIterations iteration = xmlEpisode.EpisodePath.Paths[i].Iterations[j];
                episode.path_List[i].iteration_List.Add(new Iterations(iteration.IterationID, iteration.AnimationID, iteration.BackgroundID, iteration.CharacterID, iteration.StateID));
                episode.path_List[i].iteration_List[j].dialogue_List.Add(iteration.TextEN);
                episode.path_List[i].iteration_List[j].dialogue_List.Add(iteration.TextSR);
            }
        }
        for (int i = 0; i < xmlEpisode.EpisodeDecisions.Decisions.Count; i++)
        {
            XMLDecisions decision = xmlEpisode.EpisodeDecisions.Decisions[i];
            episode.decision_List.Add(new Decisions(decision.DecisionID, decision.CurrentPath, decision.CurrentIteration));
            if (decision.PathsData.Contains(',')) // possible paths
            {
                episode.decision_List[i].path_List = decision.PathsData.Split(',').Select(int.Parse).ToList();
            }
            else
            {
                episode.decision_List[i].path_List.Add(int.Parse(decision.PathsData));
            }
            episode.decision_List[i].headings_List_SR = decision.HeadingsDataSR.Split('#').ToList();
            episode.decision_List[i].headings_List_EN = decision.HeadingsDataEN.Split('#').ToList();
            episode.decision_List[i].iteration_List = decision.IterationData.Split(',').Select(int.Parse).ToList(); // iteration list
        }

        SaveLoadData.Save(); // sve sto je ucitano sa strane imam u svojoj DataStorage klasi koju cuvam u persistentDataPath. U biti pravim kopiju.
    }
}

public class XmlSerializerHelper<T> where T : class
{
    private readonly XmlSerializer serializer;
    public XmlSerializerHelper()
    {
        serializer = new XmlSerializer(typeof(T));
    }

    public T BytesToObject(byte[] bytes)
    {
        using (MemoryStream memoryStream = new MemoryStream(bytes))
        {
            using (var xmlTextReader = new System.Xml.XmlTextReader(memoryStream))
            {
                xmlTextReader.XmlResolver = null;
                return (T)serializer.Deserialize(xmlTextReader);
            }
        }
    }
}
